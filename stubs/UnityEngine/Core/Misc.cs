// Stand-in for small UnityEngine parts (engine not available here): Debug, Screen, SleepTimeout, Resources, TextAsset, SendMessageOptions, attributes.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message) { EngineHost.Emit("[log] " + Text(message)); }
		public static void LogWarning (object message) { EngineHost.Emit("[warning] " + Text(message)); }
		public static void LogError (object message) { EngineHost.Emit("[error] " + Text(message)); }

		static string Text (object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Screen
	{
		static int h = 768;	// the player's default window (1024 x 768) until a script sets a resolution

		public static int height { get { return h; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution (int width, int height, bool fullscreen) { h = height; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Resources
	{
		// What the host registered under path, else a blank placeholder asset (a GameObject).
		public static Object Load (string path) { return EngineHost.LoadResource(path); }

		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { progress = 1f, isDone = true }; }
	}

	public class TextAsset : Object
	{
		readonly string mText;

		public TextAsset (string text) { mText = text ?? ""; }

		public string text { get { return mText; } }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
