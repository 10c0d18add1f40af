// Stand-in for UnityEngine's immediate-mode GUI (engine not available here): what OnGUI draws is recorded as text for the host.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUISkin : Object { }

	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();

		public static GUISkin skin { get; set; }

		// What OnGUI drew in the last frame, one entry a control: "Label [x,y wxh] text".
		public static List<string> DrawnLastFrame { get { return drawn; } }

		internal static void BeginFrame () { drawn.Clear(); }

		public static void Label (Rect position, string text) { Record("Label", position, text); }

		static void Record (string control, Rect r, string text)
		{
			drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} [{1},{2} {3}x{4}] {5}", control, r.x, r.y, r.width, r.height, text));
		}
	}
}
