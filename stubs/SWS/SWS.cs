// Stand-in for Simple Waypoint System (plug-in not available here): named paths of waypoint transforms, and splineMove walking a transform along one (straight legs, no spline).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
	// Every PathManager registers here under its GameObject's name when it wakes.
	public static class WaypointManager
	{
		public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();
	}

	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints = new Transform[0];

		void Awake () { WaypointManager.Paths[name] = this; }

		void OnDestroy ()
		{
			PathManager registered;
			if (WaypointManager.Paths.TryGetValue(name, out registered) && registered == this) WaypointManager.Paths.Remove(name);
		}
	}

	// Moves in Update (scaled time) at speed units/s through the waypoints in order, facing the way it goes;
	// reaching waypoint i invokes events[i] (the last one is the path end). moveToPath: walk from where it
	// stands to the first waypoint instead of jumping there.
	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public bool moveToPath;
		public float speed = 5f;
		public List<UnityEvent> events = new List<UnityEvent>();

		Vector3[] mPoints = new Vector3[0];
		int mNext = -1;

		public void StartMove ()
		{
			Stop();
			if (pathContainer == null || pathContainer.waypoints == null || pathContainer.waypoints.Length == 0) {
				Debug.LogWarning(name + " has no path to move on");
				return;
			}
			mPoints = new Vector3[pathContainer.waypoints.Length];
			for (int i = 0; i < mPoints.Length; i++) mPoints[i] = pathContainer.waypoints[i].position;
			mNext = 0;
			if (!moveToPath) {
				transform.position = mPoints[0];
				Arrive();
			}
		}

		public void Stop ()
		{
			mNext = -1;
		}

		public void SetPath (PathManager newPath)
		{
			Stop();
			pathContainer = newPath;
			StartMove();
		}

		public void ChangeSpeed (float value) { speed = value; }

		void Update ()
		{
			float step = speed * Time.deltaTime;
			while (mNext >= 0 && mNext < mPoints.Length && step > 0f) {
				Vector3 toTarget = mPoints[mNext] - transform.position;
				float distance = toTarget.magnitude;
				Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
				if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
				if (distance > step) {
					transform.position = transform.position + toTarget * (step / distance);
					return;
				}
				transform.position = mPoints[mNext];
				step -= distance;
				Arrive();
			}
		}

		// Heads for the next waypoint (none after the last), then fires this one's event, which may stop or re-path.
		void Arrive ()
		{
			int index = mNext;
			mNext = index + 1 < mPoints.Length ? index + 1 : -1;
			if (index < events.Count && events[index] != null) events[index].Invoke();
		}
	}
}
