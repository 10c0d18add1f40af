// Stand-in for UnityEngine's Input and KeyCode (engine not available here): keys held by the host for the frames they last.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Values as in the engine.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282
	}

	public static class Input
	{
		sealed class Hold
		{
			internal KeyCode key;
			internal int frames;
		}

		static readonly List<Hold> holds = new List<Hold>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void Press (KeyCode key, float seconds)
		{
			holds.Add(new Hold { key = key, frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.Step - 1e-4)) });
		}

		// Once a frame: a key is down on the first frame it is held and up on the frame after the last.
		internal static void Step ()
		{
			HashSet<KeyCode> now = new HashSet<KeyCode>();
			for (int i = 0; i < holds.Count; ) {
				if (holds[i].frames > 0) {
					now.Add(holds[i].key);
					holds[i].frames--;
					i++;
				} else holds.RemoveAt(i);
			}
			down.Clear();
			up.Clear();
			foreach (KeyCode k in now) if (!held.Contains(k)) down.Add(k);
			foreach (KeyCode k in held) if (!now.Contains(k)) up.Add(k);
			held = now;
		}

		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains(key); }

		// "Horizontal"/"Vertical" follow the arrow keys (-1, 0, 1); other axes rest at 0.
		public static float GetAxis (string axisName)
		{
			if (axisName == "Horizontal") return (held.Contains(KeyCode.RightArrow) ? 1f : 0f) - (held.Contains(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical") return (held.Contains(KeyCode.UpArrow) ? 1f : 0f) - (held.Contains(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}

		public static bool GetButton (string buttonName) { return false; }

		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}
}
