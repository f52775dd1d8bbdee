// Stand-in for the third-party "Spline Trail Renderer" asset: the game only declares a field of this type.
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour
{
}
