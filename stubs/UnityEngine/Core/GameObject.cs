// Stand-in for UnityEngine's GameObject (engine not available here): components, activation, tags, lookup by name or tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool isAsset;
		internal SceneRec scene;
		Transform tr;
		string mTag = "Untagged";

		public GameObject (string name)
		{
			objName = name;
			tr = new Transform();
			Attach(tr);
			scene = EngineHost.TargetScene;
			EngineHost.gameObjects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer here. Unity accepts only layers 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer { get; set; }

		public string tag {
			get { return mTag; }
			// Any string is taken as the tag here, and null becomes Untagged. Unity throws for a
			// tag that is not defined in its tag list.
			set { mTag = value ?? "Untagged"; }
		}

		public bool CompareTag (string tag) { return mTag == tag; }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy { get { return ActiveChain; } }

		internal bool ActiveChain {
			get { return selfActive && (tr.parentT is null || tr.parentT.go.ActiveChain); }
		}

		public void SetActive (bool value)
		{
			if (destroyed || selfActive == value) return;
			bool was = ActiveChain;
			selfActive = value;
			if (was != ActiveChain) EngineHost.RefreshTree(this);
		}

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) EngineHost.behaviours.Add(b);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		// Required components are added first; Awake/OnEnable run at once on an active object (deferred while a scene is built).
		public Component AddComponent (Type componentType)
		{
			if (destroyed) return null;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) is null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) EngineHost.Refresh(b);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		// Depth first, this object first; inactive objects are skipped.
		public T GetComponentInChildren<T> ()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || ActiveChain) Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T> (GameObject go, bool includeInactive, List<T> found)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			foreach (Transform child in go.tr.children)
				if (!child.go.destroyed && (includeInactive || child.go.selfActive)) Collect(child.go, includeInactive, found);
		}

		internal void Subtree (List<GameObject> into)
		{
			into.Add(this);
			foreach (Transform child in tr.children) child.go.Subtree(into);
		}

		public void SendMessage (string methodName) { EngineHost.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, null, false, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, value, true, options); }

		static bool Findable (GameObject go) { return !go.destroyed && !go.isAsset && go.ActiveChain; }

		// Active objects only. A name with '/' is a path: its last parts must match the object and its parents.
		public static GameObject Find (string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.gameObjects) {
				if (!Findable(go)) continue;
				Transform t = go.tr;
				int i = parts.Length - 1;
				while (i >= 0 && !(t is null) && t.go.objName == parts[i]) { t = t.parentT; i--; }
				if (i < 0 && (!rooted || t is null)) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// An undefined tag finds nothing and gives null here. Unity throws for a tag that is
			// not defined.
			foreach (GameObject go in EngineHost.gameObjects)
				if (Findable(go) && go.mTag == tag) return go;
			return null;
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }
	}
}
