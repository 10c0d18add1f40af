// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not available here): lookups, enabling, coroutines, Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public bool CompareTag (string tag) { return go.CompareTag(tag); }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage (string methodName) { go.SendMessage(methodName); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		// Toggling calls OnEnable/OnDisable when the object is active.
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null) EngineHost.Refresh(b);
			}
		}

		public bool isActiveAndEnabled {
			get {
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null) return b.running;
				return enabledFlag && !(go is null) && !go.isAsset && go.ActiveChain;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, running, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Runs at once up to the first yield. Refused (null) when the object is inactive, as in Unity.
		public Coroutine StartCoroutine (IEnumerator routine) { return Scheduler.Start(this, routine, null); }

		public Coroutine StartCoroutine (string methodName) { return Scheduler.StartByName(this, methodName, null, false); }

		public Coroutine StartCoroutine (string methodName, object value) { return Scheduler.StartByName(this, methodName, value, true); }

		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.routine, routine)) Scheduler.Stop(c);
		}

		// Only coroutines started by that name.
		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName) Scheduler.Stop(c);
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in coroutines.ToArray()) Scheduler.Stop(c);
		}

		// Calls the method by name after time seconds of game time.
		public void Invoke (string methodName, float time) { Scheduler.Invoke(this, methodName, time); }

		public void CancelInvoke () { Scheduler.CancelInvoke(this); }
	}
}
