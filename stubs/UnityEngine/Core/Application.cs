// Stand-in for UnityEngine's Application (engine not available here): scenes loaded by name from the host's registry, Quit.
namespace UnityEngine
{
	public static class Application
	{
		// Replaces every scene at the end of the frame (objects kept by DontDestroyOnLoad survive).
		public static void LoadLevel (string name) { EngineHost.RequestLoad(name, false, false); }

		public static void LoadLevelAdditive (string name) { EngineHost.RequestLoad(name, true, false); }

		// Progress over a few frames, then exactly 1.0 and isDone once the scene is built.
		public static AsyncOperation LoadLevelAsync (string levelName) { return EngineHost.RequestLoad(levelName, false, true); }

		public static AsyncOperation LoadLevelAdditiveAsync (string levelName) { return EngineHost.RequestLoad(levelName, true, true); }

		// Destroys that scene's objects at once; false when it is not loaded.
		public static bool UnloadLevel (string scenePath) { return EngineHost.Unload(scenePath); }

		public static void Quit () { EngineHost.Quit(); }
	}
}
