// Stand-in for UnityEngine's coroutines, yield instructions, AsyncOperation and Invoke (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, waitFixed;
		internal double waitUntil;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine () { }
	}

	// Scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Only progress and isDone exist here, and only code in the UnityEngine namespace can set
	/// them. Unity's AsyncOperation also has allowSceneActivation, priority and a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	// Runs coroutines (null, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame, AsyncOperation, Coroutine, nested IEnumerator) and Invokes.
	internal static class Scheduler
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<InvokeRec> invokes = new List<InvokeRec>();
		static long invokeSeq;
		internal static int fixedSteps;
		static bool resumingFixed;

		sealed class InvokeRec
		{
			internal MonoBehaviour target;
			internal string name;
			internal double due;
			internal long seq;
		}

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// A null routine gives null here. Unity's StartCoroutine throws a
			// NullReferenceException for it.
			if (routine == null) return null;
			if (owner.destroyed || owner.go.destroyed || !owner.go.ActiveChain) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			running.Add(co);
			owner.coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartByName (MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo mi = EngineHost.FindMethod(owner.GetType(), methodName, hasValue);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = mi.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = (IEnumerator)mi.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, args, null);
			return Start(owner, routine, methodName);
		}

		// Moves the coroutine on to its next wait (or its end).
		static void Step (Coroutine co)
		{
			while (true) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception ex) {
					EngineHost.LogException(ex, co.owner, co.methodName ?? "coroutine");
					Finish(co, false);
					return;
				}
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co, true); return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.waitFrame = Time.frameCount;
				// Yielded inside a FixedUpdate: resumes after this step's physics; otherwise after the next step's.
				co.waitFixed = Time.inFixed && !resumingFixed ? fixedSteps - 1 : fixedSteps;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.waitUntil = Time.now + ws.seconds;
				Coroutine other = y as Coroutine;
				if (other != null) {
					if (other.done) co.wait = null;
					else other.waiters.Add(co);
				}
				return;
			}
		}

		// A finished coroutine resumes the coroutines that yielded it, at once.
		static void Finish (Coroutine co, bool resumeWaiters)
		{
			co.done = true;
			running.Remove(co);
			co.owner.coroutines.Remove(co);
			if (!resumeWaiters) return;
			foreach (Coroutine w in co.waiters.ToArray())
				if (!w.done && ReferenceEquals(w.wait, co) && Alive(w)) Step(w);
		}

		internal static void Stop (Coroutine co)
		{
			if (co.done) return;
			Finish(co, false);
		}

		static bool Alive (Coroutine co)
		{
			if (co.done) return false;
			MonoBehaviour o = co.owner;
			if (o.destroyed || o.go.destroyed || !o.go.ActiveChain) { Stop(co); return false; }
			return true;
		}

		// After Update: null (and any other value), WaitForSeconds, AsyncOperation.
		internal static void ResumeFrame ()
		{
			foreach (Coroutine co in running.ToArray()) {
				if (!Alive(co) || co.waitFrame >= Time.frameCount) continue;
				object w = co.wait;
				if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || w is Coroutine) continue;
				if (w is WaitForSeconds && Time.now < co.waitUntil - 1e-5) continue;
				AsyncOperation op = w as AsyncOperation;
				if (op != null && !op.isDone) continue;
				Step(co);
			}
		}

		internal static void ResumeFixed ()
		{
			resumingFixed = true;
			try {
				foreach (Coroutine co in running.ToArray())
					if (co.wait is WaitForFixedUpdate && co.waitFixed < fixedSteps && Alive(co)) Step(co);
			} finally {
				resumingFixed = false;
			}
		}

		internal static void ResumeEndOfFrame ()
		{
			foreach (Coroutine co in running.ToArray())
				if (co.wait is WaitForEndOfFrame && Alive(co)) Step(co);
		}

		internal static void Invoke (MonoBehaviour target, string name, float time)
		{
			invokes.Add(new InvokeRec { target = target, name = name, due = Time.now + time, seq = ++invokeSeq });
		}

		internal static void CancelInvoke (MonoBehaviour target) { invokes.RemoveAll(i => ReferenceEquals(i.target, target)); }

		// Due Invokes, earliest first; they run on disabled and inactive behaviours too, not on destroyed ones.
		internal static void RunInvokes ()
		{
			List<InvokeRec> due = invokes.FindAll(i => Time.now >= i.due - 1e-5);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (InvokeRec i in due) {
				if (!invokes.Remove(i) || i.target.destroyed) continue;
				MethodInfo mi = EngineHost.FindMethod(i.target.GetType(), i.name, false);
				if (mi == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
				else EngineHost.Call(i.target, mi, null);
			}
		}
	}
}
