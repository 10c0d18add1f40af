// Stand-in glue for the plug-in stand-ins (not engine code): clears their static state for EngineHost.Reset.
namespace UnityEngine
{
	internal static class PluginStatics
	{
		internal static void Reset ()
		{
			UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
			SWS.WaypointManager.Paths.Clear();
			Localization.language = null;
			GameCenter_RTM.Reset();
		}
	}
}
