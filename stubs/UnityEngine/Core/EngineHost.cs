// Stand-in for the engine's player (engine not available here): the host-facing EngineHost with the frame loop, scenes, life cycle and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class SceneRec
	{
		internal readonly string name;

		internal SceneRec (string name) { this.name = name; }
	}

	public static class EngineHost
	{
		// Every log line (scene loads, Debug.Log, the stand-ins' lines) goes here.
		public static Action<string> Output = Console.WriteLine;

		public static bool QuitRequested { get; internal set; }

		// PlayerPrefs folder: GAME_SAVE_DIR, else $HOME/.basketball-save.
		public static string SaveFolder { get; } = DefaultSaveFolder();

		// Random's seed: GAME_SEED, else 1.
		public static int RandomSeed { get; } = DefaultSeed();

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static int deferDepth;
		static SceneRec building, active;
		static readonly SceneRec ddol = new SceneRec("DontDestroyOnLoad");
		static readonly List<SceneRec> loaded = new List<SceneRec>();
		static readonly List<KeyValuePair<string, Action>> registry = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<PendingLoad> loads = new List<PendingLoad>();

		sealed class PendingLoad
		{
			internal string name;
			internal bool additive;
			internal AsyncOperation op;
			internal int framesLeft = 3;
		}

		static string DefaultSaveFolder ()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			if (!string.IsNullOrEmpty(dir)) return dir;
			string home = Environment.GetEnvironmentVariable("HOME");
			if (string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			return Path.Combine(home, ".basketball-save");
		}

		static int DefaultSeed ()
		{
			int seed;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? seed : 1;
		}

		internal static void Emit (string line)
		{
			Action<string> o = Output;
			if (o != null) o(line);
		}

		// ---- host API ----

		// Build index = order of registration; registering a name again replaces its builder.
		public static void RegisterScene (string name, Action build)
		{
			int i = IndexOf(name);
			if (i >= 0) registry[i] = new KeyValuePair<string, Action>(name, build);
			else registry.Add(new KeyValuePair<string, Action>(name, build));
		}

		// Loads build index 0 at once.
		public static void Boot ()
		{
			if (registry.Count == 0) throw new InvalidOperationException("EngineHost.Boot: no scene registered");
			Perform(new PendingLoad { name = registry[0].Key });
		}

		public static void Frame ()
		{
			// A plain load asked for after the last frame's loads (by a tap between frames, or by a scene as it
			// loaded) is done before this frame runs, as the engine does it for the next frame.
			while (loads.Exists(l => l.op == null)) ProcessLoads();
			Time.BeginFrame();
			double fdt = Math.Round(Time.fixedDeltaTime, 6);
			while (fdt > 0 && Time.fixedNow + fdt <= Time.now + 1e-7) {
				RunStarts();
				Time.fixedNow += fdt;
				Scheduler.fixedSteps++;
				Time.inFixed = true;
				try {
					RunMessage(m => m.FixedUpdate);
					Physics.Simulate(Time.fixedDeltaTime);
					Scheduler.ResumeFixed();
				} finally {
					Time.inFixed = false;
				}
			}
			RunStarts();
			Input.Step();
			RunMessage(m => m.Update);
			Scheduler.ResumeFrame();
			Scheduler.RunInvokes();
			Animator.UpdateAll(Time.deltaTime);
			NavMeshAgent.UpdateAll(Time.deltaTime);
			RunMessage(m => m.LateUpdate);
			GUI.BeginFrame();
			// OnGUI is called once per frame here, after GUI.BeginFrame; Unity calls it several
			// times a frame, once for each GUI event such as layout, repaint and input.
			RunMessage(m => m.OnGUI);
			Scheduler.ResumeEndOfFrame();
			ProcessDestroys();
			ProcessLoads();
			gameObjects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// Frames until s seconds of unscaled time have passed, or the game quits.
		public static void RunSeconds (float s)
		{
			int frames = (int)Math.Ceiling(s / Time.Step - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// Resources.Load(path) returns asset; a GameObject is made an asset (see MarkAsset).
		public static void RegisterResource (string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (!(go is null) && !go.isAsset) MarkAsset(go);
			resources[path] = asset;
		}

		// Out of every scene, never gets messages, not found by Find; Instantiate makes live copies.
		public static void MarkAsset (GameObject go)
		{
			if (go is null || go.destroyed) return;
			Transform t = go.transform;
			if (!(t.parentT is null)) { t.parentT.children.Remove(t); t.parentT = null; }
			List<GameObject> tree = new List<GameObject>();
			go.Subtree(tree);
			foreach (GameObject g in tree) { g.isAsset = true; g.scene = null; }
			RefreshTree(go);
		}

		// Held from the next frame for that long (at least one frame).
		public static void PressKey (KeyCode key, float seconds) { Input.Press(key, seconds); }

		// Live (not asset, not destroyed) objects, active or not, in creation order.
		public static IEnumerable<GameObject> AllObjects ()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in gameObjects)
				if (!go.destroyed && !go.isAsset) list.Add(go);
			return list;
		}

		// ---- for the other stand-ins ----

		internal static Object LoadResource (string path)
		{
			Object o;
			if (resources.TryGetValue(path, out o) && !(o is null) && !o.destroyed) return o;
			// A path with no live registered asset gives a blank GameObject here, named after the
			// text after the last slash, marked as an asset and cached under that path so later
			// loads return the same object; Unity's Resources.Load returns null for a path it
			// cannot find.
			Emit("[resources] placeholder " + path);
			int slash = path.LastIndexOf('/');
			GameObject blank = new GameObject(path.Substring(slash + 1));
			MarkAsset(blank);
			resources[path] = blank;
			return blank;
		}

		internal static void Quit ()
		{
			Emit("[app] quit");
			QuitRequested = true;
		}

		// ---- life cycle ----

		internal static SceneRec TargetScene { get { return building ?? active; } }

		sealed class Messages
		{
			internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
		}

		static readonly Dictionary<Type, Messages> tables = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		static Messages Table (Type t)
		{
			Messages m;
			if (!tables.TryGetValue(t, out m)) {
				m = new Messages {
					Awake = FindMethod(t, "Awake", false), OnEnable = FindMethod(t, "OnEnable", false),
					Start = FindMethod(t, "Start", false), FixedUpdate = FindMethod(t, "FixedUpdate", false),
					Update = FindMethod(t, "Update", false), LateUpdate = FindMethod(t, "LateUpdate", false),
					OnGUI = FindMethod(t, "OnGUI", false), OnDisable = FindMethod(t, "OnDisable", false),
					OnDestroy = FindMethod(t, "OnDestroy", false)
				};
				tables[t] = m;
			}
			return m;
		}

		// A method by name on the type or its bases (down to MonoBehaviour), public or not, most derived first.
		// With an argument, a one-parameter method is preferred; a parameterless one is taken otherwise.
		internal static MethodInfo FindMethod (Type type, string name, bool withArg)
		{
			(Type, string, bool) key = (type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && found == null; t = t.BaseType) {
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					else if (n == 1 && one == null) one = m;
				}
				found = withArg && one != null ? one : zero;
			}
			methods[key] = found;
			return found;
		}

		// Calls a message; an exception is logged and the loop goes on, as in the engine. An IEnumerator result runs as a coroutine.
		internal static void Call (MonoBehaviour b, MethodInfo mi, object[] args)
		{
			if (mi == null) return;
			try {
				IEnumerator routine = mi.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
				if (routine != null && !b.destroyed) Scheduler.Start(b, routine, null);
			} catch (Exception ex) {
				LogException(ex, b, mi.Name);
			}
		}

		internal static void LogException (Exception ex, object target, string method)
		{
			Emit("[exception] " + ex.GetType().Name + " in " + (target == null ? "?" : target.GetType().Name) + "." + method + ": " + ex.Message);
			if (ex.StackTrace == null) return;
			string[] lines = ex.StackTrace.Split('\n');
			// Only the first three lines of the stack trace are written here, each trimmed, while
			// Unity's console keeps the whole trace with the exception.
			for (int i = 0; i < lines.Length && i < 3; i++) Emit("    " + lines[i].Trim());
		}

		// Awake when the object is first active; OnEnable/OnDisable as enabled-and-active changes; coroutines stop when inactive.
		internal static void Refresh (MonoBehaviour b)
		{
			if (deferDepth > 0 || b.destroyed || b.go is null || b.go.destroyed) return;
			GameObject go = b.go;
			if (!b.awoken && !go.isAsset && go.ActiveChain) {
				b.awoken = true;
				Call(b, Table(b.GetType()).Awake, null);
				if (b.destroyed) return;
			}
			bool live = !go.isAsset && go.ActiveChain;
			bool should = b.awoken && b.enabledFlag && live;
			if (should && !b.running) {
				b.running = true;
				Call(b, Table(b.GetType()).OnEnable, null);
			} else if (!should && b.running) {
				b.running = false;
				Call(b, Table(b.GetType()).OnDisable, null);
			}
			if (!live && !b.destroyed && b.coroutines.Count > 0) b.StopAllCoroutines();
		}

		internal static void RefreshTree (GameObject root)
		{
			if (deferDepth > 0) return;
			List<GameObject> tree = new List<GameObject>();
			root.Subtree(tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) Refresh(b);
				}
		}

		static void RunStarts ()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.running && !b.started) {
					b.started = true;
					Call(b, Table(b.GetType()).Start, null);
				}
		}

		static void RunMessage (Func<Messages, MethodInfo> pick)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.destroyed || !b.running || !b.started) continue;
				MethodInfo mi = pick(Table(b.GetType()));
				if (mi != null) Call(b, mi, null);
			}
		}

		// To every behaviour of an active object that has the method, enabled or not.
		internal static void SendMessage (GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go.destroyed) return;
			int receivers = 0;
			if (!go.isAsset && go.ActiveChain)
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed) continue;
					MethodInfo mi = FindMethod(b.GetType(), name, hasValue);
					if (mi == null) continue;
					receivers++;
					Call(b, mi, mi.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- destroy ----

		internal static void RequestDestroy (Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			if (t > 0f) timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void ProcessDestroys ()
		{
			for (int i = 0; i < timedDestroy.Count; ) {
				if (Time.now >= timedDestroy[i].Value - 1e-5) {
					RequestDestroy(timedDestroy[i].Key, 0f);
					timedDestroy.RemoveAt(i);
				} else i++;
			}
			for (int guard = 0; pendingDestroy.Count > 0 && guard < 100000; guard++) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj is null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (!(go is null)) { DestroyTree(go); return; }
			Component c = obj as Component;
			if (c is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				if (b.running) { b.running = false; Call(b, Table(b.GetType()).OnDisable, null); }
				Retire(b);
			}
			obj.destroyed = true;
			if (!(c is null) && !(c.go is null)) c.go.components.Remove(c);
		}

		static void Retire (MonoBehaviour b)
		{
			b.StopAllCoroutines();
			Scheduler.CancelInvoke(b);
			if (b.awoken) Call(b, Table(b.GetType()).OnDestroy, null);
		}

		// OnDisable on the whole tree, then OnDestroy; then the tree is gone.
		static void DestroyTree (GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			go.Subtree(tree);
			List<MonoBehaviour> bs = new List<MonoBehaviour>();
			foreach (GameObject g in tree)
				foreach (Component c in g.components) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed) bs.Add(b);
				}
			foreach (MonoBehaviour b in bs)
				if (b.running) { b.running = false; Call(b, Table(b.GetType()).OnDisable, null); }
			foreach (MonoBehaviour b in bs) Retire(b);
			Transform t = go.transform;
			if (!(t.parentT is null)) t.parentT.children.Remove(t);
			tree.Clear();
			go.Subtree(tree);
			foreach (GameObject g in tree) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		internal static void KeepOnLoad (Object target)
		{
			GameObject go = target as GameObject;
			if (go is null && target is Component) go = ((Component)target).go;
			if (go is null || go.destroyed || go.isAsset) return;
			List<GameObject> tree = new List<GameObject>();
			go.transform.root.go.Subtree(tree);
			foreach (GameObject g in tree) g.scene = ddol;
		}

		// ---- scenes ----

		static int IndexOf (string name) { return registry.FindIndex(e => e.Key == name); }

		internal static AsyncOperation RequestLoad (string name, bool additive, bool async)
		{
			if (IndexOf(name) < 0) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			PendingLoad l = new PendingLoad { name = name, additive = additive, op = async ? new AsyncOperation() : null };
			loads.Add(l);
			return l.op;
		}

		// Destroys the scene's objects at once.
		internal static bool Unload (string name)
		{
			SceneRec sc = loaded.Find(s => s.name == name);
			if (sc == null) return false;
			Emit("[scene] unload " + name);
			loaded.Remove(sc);
			if (active == sc) active = loaded.Count > 0 ? loaded[0] : null;
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.scene == sc && go.transform.parentT is null) DestroyTree(go);
			return true;
		}

		// Loads requested this frame: a plain load (and every async one before it) completes now; otherwise the
		// first async load advances its progress (0.3, 0.6, 0.9 over three frames) and completes on the fourth.
		static void ProcessLoads ()
		{
			List<PendingLoad> batch = new List<PendingLoad>(loads);
			int lastPlain = batch.FindLastIndex(l => l.op == null);
			for (int i = 0; i < batch.Count; i++) {
				PendingLoad l = batch[i];
				if (i > lastPlain && l.framesLeft > 0) {
					l.framesLeft--;
					l.op.progress = 0.3f * (3 - l.framesLeft);
					break;
				}
				loads.Remove(l);
				Perform(l);
			}
		}

		static void Perform (PendingLoad l)
		{
			int index = IndexOf(l.name);
			Action build = registry[index].Value;
			Emit("[scene] load " + l.name + (l.additive ? " (additive)" : ""));
			if (!l.additive) {
				foreach (GameObject go in gameObjects.ToArray())
					if (!go.destroyed && !go.isAsset && go.scene != ddol && go.transform.parentT is null) DestroyTree(go);
				loaded.Clear();
				active = null;
			}
			SceneRec sc = new SceneRec(l.name);
			loaded.Add(sc);
			if (!l.additive || active == null) active = sc;
			SceneRec outer = building;
			building = sc;
			deferDepth++;
			try {
				if (build != null) build();
			} finally {
				deferDepth--;
				building = outer;
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) Refresh(b);
			if (l.op != null) {
				l.op.progress = 1f;
				l.op.isDone = true;
			}
		}
	}
}
