/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace QuaneVex
{
    public class DebugMemory : MonoBehaviour
    {

    }
}
