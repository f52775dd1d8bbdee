// Stand-in for the Unity engine: LayerMask, a bit per layer.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
	}
}
