// Stand-in for UnityEngine.Events (engine not available here): UnityEvent, a list of listeners called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener (UnityAction call) { calls.Add(call); }

		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}
}
