// Stand-in for the engine's maths (engine not available here): UnityEngine.RaycastHit (filled in by Physics.Raycast).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}
}
