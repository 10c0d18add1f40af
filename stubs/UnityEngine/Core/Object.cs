// Stand-in for UnityEngine's Object (engine not available here): identity, null-on-destroy equality, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		internal string objName = "";

		// A component's name is its GameObject's name.
		public string name {
			get { Component c = this as Component; return c != null && !(c.go is null) ? c.go.objName : objName; }
			set { Component c = this as Component; if (c != null && !(c.go is null)) c.go.objName = value; else objName = value; }
		}

		public int GetInstanceID () { return instanceId; }

		internal static bool IsNull (Object o) { return o is null || o.destroyed; }

		public static implicit operator bool (Object exists) { return !IsNull(exists); }

		public static bool operator == (Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator != (Object x, Object y) { return !(x == y); }

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) { EngineHost.RequestDestroy(obj, 0f); }

		// Takes effect at the end of the frame once t seconds of game time have passed.
		public static void Destroy (Object obj, float t) { EngineHost.RequestDestroy(obj, t); }

		public static void DontDestroyOnLoad (Object target) { EngineHost.KeepOnLoad(target); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, true, position, rotation);
		}

		// Active, live scene objects only (not assets), in creation order.
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.gameObjects) {
				if (go.destroyed || go.isAsset || !go.ActiveChain) continue;
				if (go is T) found.Add(go as T);
				foreach (Component c in go.components)
					if (!c.destroyed && c is T) found.Add(c as T);
			}
			return found.ToArray();
		}

		internal Object ShallowCopy ()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextId;
			copy.destroyed = false;
			return copy;
		}
	}

	// Instantiate: copies a whole GameObject tree with its components' fields, re-pointing references into the tree.
	internal static class Cloner
	{
		// Fields of these engine types are engine state, set up afresh (Behaviour.enabled is copied by hand).
		static bool IsCore (Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		internal static Object Clone (Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject;
			if (root is null && original is Component) root = ((Component)original).go;
			// The copy's fields come from MemberwiseClone, so its reference-typed fields stay
			// shared with the original. Unity builds such a copy through its serialiser.
			if (root is null) {
				Object copy = original.ShallowCopy();
				copy.objName = original.objName + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			EngineHost.deferDepth++;
			GameObject rootCopy;
			try {
				rootCopy = CopyTree(root, null, map, pairs);
				rootCopy.objName = root.objName + "(Clone)";
				Transform t = rootCopy.transform;
				if (placed) {
					t.lp = position;
					t.lr = rotation;
				} else {
					t.lp = root.transform.position;
					t.lr = root.transform.rotation;
				}
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyFields(p.Key, p.Value, map);
			} finally {
				EngineHost.deferDepth--;
			}
			EngineHost.RefreshTree(rootCopy);
			return (Object)map[original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(src.objName);
			copy.tag = src.tag;
			copy.layer = src.layer;
			copy.selfActive = src.selfActive;
			map[src] = copy;
			Transform st = src.transform, ct = copy.transform;
			map[st] = ct;
			ct.lp = st.lp;
			ct.lr = st.lr;
			ct.ls = st.ls;
			if (!(parent is null)) {
				ct.parentT = parent;
				parent.children.Add(ct);
				copy.scene = parent.go.scene;
			}
			foreach (Component c in src.components.ToArray()) {
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)cc).enabledFlag = b.enabledFlag;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.go.destroyed) CopyTree(child.go, ct, map, pairs);
			return copy;
		}

		static void CopyFields (Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); !IsCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f))
						f.SetValue(to, Map(f.GetValue(from), map));
		}

		// As the engine's serialiser: the stand-ins keep all their state; the game's scripts copy their public fields
		// of types it can serialise, the others keep what the new instance's initialisers gave them.
		static bool Serialized (FieldInfo f)
		{
			// Only public fields of the game's scripts count here. A private field marked
			// [SerializeField], which Unity copies, keeps its initialiser's value in the clone.
			return f.DeclaringType.Assembly == typeof(Object).Assembly
				|| f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized && CanSerialize(f.FieldType);
		}

		static bool CanSerialize (Type t)
		{
			// Nested collections pass this check: int[][] is accepted because int[] is, and a list
			// of lists is accepted the same way. Unity's serialiser skips such nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		// Objects inside the tree become their copies; arrays, lists and serialisable objects are copied; everything else is shared.
		static object Map (object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) {
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			Array arr = v as Array;
			if (arr != null && arr.Rank == 1) {
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Map(arr.GetValue(i), map), i);
				return copy;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) copy.Add(Map(e, map));
				return copy;
			}
			// Every field of such an object is copied, private and non-serialised ones too. An
			// object met twice in one Instantiate maps to one copy, so shared references stay
			// shared. Unity copies only serialisable fields and gives each reference its own copy.
			if (!vt.IsValueType && vt.IsSerializable && vt.Assembly != typeof(object).Assembly && !(v is Delegate)) {
				object m;
				if (map.TryGetValue(v, out m)) return m;
				object copy = RuntimeHelpers.GetUninitializedObject(vt);
				map[v] = copy;
				for (Type t = vt; t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Map(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
