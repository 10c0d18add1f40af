// Stand-in glue for UnityEngine's modules (engine not available here): clears their static state for EngineHost.Reset.
namespace UnityEngine
{
	internal static class ModuleStatics
	{
		internal static void Reset ()
		{
			Physics.Reset();
			GUI.Reset();
			Gizmos.color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
			RenderSettings.skybox = null;
		}
	}
}
