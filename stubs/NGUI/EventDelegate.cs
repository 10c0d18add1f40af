// Stand-in for NGUI's EventDelegate (NGUI not available here): a callback or a target + method name called by reflection with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback ();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		object mValue;

		// The set value, else obj.
		public object value {
			get { return mValue != null ? mValue : obj; }
			set { mValue = value; }
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate (Callback call) { mCallback = call; }

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		for (Type t = target == null ? null : target.GetType(); t != null && mMethod == null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == methodName) { mMethod = m; break; }
			}
		}
		ParameterInfo[] infos = mMethod == null ? new ParameterInfo[0] : mMethod.GetParameters();
		mParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++) mParameters[i] = new Parameter();
	}

	public MonoBehaviour target { get { return mCallback != null ? mCallback.Target as MonoBehaviour : mTarget; } }
	public string methodName { get { return mCallback != null ? mCallback.Method.Name : mMethodName; } }
	public Parameter[] parameters { get { return mParameters ?? new Parameter[0]; } }

	public bool Execute ()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mMethod == null || mTarget == null) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].value;
		mMethod.Invoke(mTarget, args);
		return true;
	}

	bool SameAs (Callback call)
	{
		if (call == null) return false;
		if (mCallback != null && mCallback.Equals(call)) return true;
		return call.Target != null && ReferenceEquals(target, call.Target) && methodName == call.Method.Name;
	}

	// Runs every delegate in order; an exception is logged and the others still run (as NGUI does).
	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) {
			EventDelegate ed = list[i];
			if (ed == null) continue;
			try { ed.Execute(); }
			catch (Exception ex) { EngineHost.LogException(ex.InnerException ?? ex, ed.target, ed.methodName); }
		}
	}

	// Adds the callback unless the list already holds it (same delegate, or same target and method).
	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate ed in list) if (ed != null && ed.SameAs(callback)) return ed;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}
}
