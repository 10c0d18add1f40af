// Stand-in for UnityEngine's animation module (engine not available here): Animator state timing, parameters and animation events; legacy Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The controller asset's stand-in, filled in by the host: per state its length, looping, an optional state that
	// follows when it ends, its animation events (sent to the Animator's object) and parameter curves.
	// A state is named by its full path ("Base.Shoot") and is also found by its short name ("Shoot").
	// A state the controller does not know lasts defaultLength seconds and does not loop.
	public class RuntimeAnimatorController : Object
	{
		public float defaultLength = 1f;
		public bool ikPass;	// send OnAnimatorIK(0) to the object after each update
		internal readonly Dictionary<int, StateDef> states = new Dictionary<int, StateDef>();

		internal class StateDef
		{
			internal float length = 1f;
			internal bool loop;
			internal int next;
			internal bool hasNext;
			internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
			internal readonly Dictionary<string, Func<float, float>> curves = new Dictionary<string, Func<float, float>>();
		}

		public RuntimeAnimatorController State (string name, float length, bool loop = false, string next = null)
		{
			StateDef s = Get(name);
			s.length = length > 0f ? length : defaultLength;
			s.loop = loop;
			s.hasNext = next != null;
			s.next = next == null ? 0 : Animator.StringToHash(next);
			return this;
		}

		// Calls function (no argument) on the Animator's object when the state's normalized time passes time (0..1).
		public RuntimeAnimatorController Event (string state, float time, string function)
		{
			Get(state).events.Add(new KeyValuePair<float, string>(time, function));
			return this;
		}

		// While the state plays, the float parameter follows curve(normalized time within the cycle).
		public RuntimeAnimatorController Curve (string state, string parameter, Func<float, float> curve)
		{
			Get(state).curves[parameter] = curve;
			return this;
		}

		StateDef Get (string name)
		{
			StateDef s;
			int full = Animator.StringToHash(name);
			if (states.TryGetValue(full, out s)) return s;
			s = new StateDef { length = defaultLength };
			states[full] = s;
			int dot = name.LastIndexOf('.');
			if (dot >= 0) {
				int shortHash = Animator.StringToHash(name.Substring(dot + 1));
				if (!states.ContainsKey(shortHash)) states[shortHash] = s;
			}
			return s;
		}

		internal StateDef Find (int hash)
		{
			StateDef s;
			return states.TryGetValue(hash, out s) ? s : null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal float time;

		public float normalizedTime { get { return time; } }
	}

	public struct AnimatorClipInfo
	{
		internal float w;

		public float weight { get { return w; } }
	}

	// Per layer: the current state and its normalized time (growing past 1 as time goes on, as in the engine), and
	// during a CrossFade the state it fades to. Play and CrossFade take effect at once.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		Runtime rt;

		class Playing
		{
			internal int hash;
			internal float time;
			internal bool fresh = true;	// events at the start time fire on the first update
		}

		class Layer
		{
			internal Playing current, next;
			internal float fade, faded;	// seconds of the cross-fade and seconds done
		}

		// Runtime state, kept per Animator instance (a copy made by Instantiate starts afresh, as in the engine).
		class Runtime
		{
			internal int owner;
			internal readonly List<Layer> layers = new List<Layer>();
			internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
			internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		}

		Runtime R {
			get {
				if (rt == null || rt.owner != GetInstanceID()) rt = new Runtime { owner = GetInstanceID() };
				return rt;
			}
		}

		Layer L (int layer)
		{
			List<Layer> ls = R.layers;
			while (ls.Count <= layer) ls.Add(new Layer());
			return ls[layer];
		}

		// A stable hash of the name (FNV-1a), the same for the same string in every run.
		public static int StringToHash (string name)
		{
			unchecked {
				uint h = 2166136261;
				foreach (char c in name ?? "") h = (h ^ c) * 16777619;
				return (int)h;
			}
		}

		RuntimeAnimatorController.StateDef Info (int hash)
		{
			return runtimeAnimatorController == null ? null : runtimeAnimatorController.Find(hash);
		}

		float Length (int hash)
		{
			RuntimeAnimatorController.StateDef s = Info(hash);
			if (s != null) return s.length;
			return runtimeAnimatorController == null ? 1f : runtimeAnimatorController.defaultLength;
		}

		public void Play (string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }

		public void Play (int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

		// Without a normalized time, a state that is already playing goes on; another one starts at 0.
		public void Play (int stateNameHash, int layer, float normalizedTime)
		{
			Layer l = L(Math.Max(0, layer));
			bool same = l.next == null && l.current != null && l.current.hash == stateNameHash;
			if (same && float.IsNegativeInfinity(normalizedTime)) return;
			l.current = new Playing { hash = stateNameHash, time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
			l.next = null;
		}

		// transitionDuration is in units of the current state's length, as in the engine.
		public void CrossFade (int stateNameHash, float transitionDuration, int layer, float normalizedTime)
		{
			Layer l = L(Math.Max(0, layer));
			float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			if (l.current == null || transitionDuration <= 0f) {
				Play(stateNameHash, layer, start);
				return;
			}
			l.next = new Playing { hash = stateNameHash, time = start };
			l.fade = transitionDuration * Length(l.current.hash);
			l.faded = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			Layer l = L(layerIndex);
			return new AnimatorStateInfo { time = l.current == null ? 0f : l.current.time };
		}

		// The current state's clip, at weight 1, or less while fading out to the next state.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo (int layerIndex)
		{
			Layer l = L(layerIndex);
			if (l.current == null) return new AnimatorClipInfo[0];
			float w = l.next == null || l.fade <= 0f ? 1f : Math.Max(0f, 1f - l.faded / l.fade);
			return new AnimatorClipInfo[] { new AnimatorClipInfo { w = w } };
		}

		public void SetBool (string name, bool value) { R.bools[name] = value; }

		public float GetFloat (string name)
		{
			float v;
			return R.floats.TryGetValue(name, out v) ? v : 0f;
		}

		// Advances every enabled Animator on an active object and sends the animation events that came due.
		internal static void UpdateAll (float dt)
		{
			foreach (Animator a in Object.FindObjectsOfType<Animator>())
				if (a.isActiveAndEnabled) a.Step(dt);
		}

		void Step (float dt)
		{
			List<string> due = new List<string>();
			foreach (Layer l in R.layers) {
				if (l.current == null) continue;
				Advance(l.current, dt, due);
				if (l.next != null) {
					Advance(l.next, dt, due);
					l.faded += dt * Math.Abs(speed);
					if (l.faded >= l.fade) {
						l.current = l.next;
						l.next = null;
					}
				}
				RuntimeAnimatorController.StateDef s = Info(l.current.hash);
				if (l.next == null && s != null && s.hasNext && !s.loop && l.current.time >= 1f) {
					float over = (l.current.time - 1f) * s.length;
					l.current = new Playing { hash = s.next };
					Advance(l.current, over, due);
				}
			}
			foreach (string function in due)
				if (!destroyed && !go.destroyed) go.SendMessage(function, SendMessageOptions.DontRequireReceiver);
			if (runtimeAnimatorController != null && runtimeAnimatorController.ikPass && !destroyed && !go.destroyed)
				go.SendMessage("OnAnimatorIK", 0, SendMessageOptions.DontRequireReceiver);
		}

		void Advance (Playing p, float dt, List<string> due)
		{
			RuntimeAnimatorController.StateDef s = Info(p.hash);
			float from = p.time, to = p.time + dt * speed / Length(p.hash);
			bool fresh = p.fresh;
			p.fresh = false;
			p.time = to;
			if (s == null) return;
			if (to > from || fresh) {
				foreach (KeyValuePair<float, string> e in s.events) {
					int first = s.loop ? (int)Math.Floor(from) : 0, last = s.loop ? (int)Math.Floor(to) : 0;
					for (int k = first; k <= last; k++) {
						float at = k + e.Key;
						if ((at > from || fresh && at == from) && at <= to) due.Add(e.Value);
					}
				}
			}
			float phase = s.loop ? to - (float)Math.Floor(to) : Math.Min(1f, Math.Max(0f, to));
			foreach (KeyValuePair<string, Func<float, float>> c in s.curves) R.floats[c.Key] = c.Value(phase);
		}
	}

	// Legacy Animation: keeps which clip was last started (Play() starts the default clip).
	public class Animation : Behaviour
	{
		string playing;

		public bool Play () { return Play("(default)"); }

		public bool Play (string animation)
		{
			playing = animation;
			return true;
		}
	}
}
