// Stand-in for the engine's maths (engine not available here): UnityEngine.LayerMask, a bit mask of layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;

		public static implicit operator LayerMask (int intVal) { LayerMask m; m.mask = intVal; return m; }
		public static implicit operator int (LayerMask mask) { return mask.mask; }
	}
}
