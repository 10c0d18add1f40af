// Stand-in for Path Magic (plug-in not available here): waypoints, and Play moving the target through them in straight legs (no curves).
using System;
using UnityEngine;

namespace Jacovone
{
	[Serializable]
	public class Waypoint
	{
		public Vector3 position;
		// Speed in units/s on the leg that leaves this waypoint.
		public float velocity = 1f;
	}

	// Waypoint positions are world positions. Play puts the target (this object if none) on the first
	// waypoint and moves it, in Update with scaled time, to the last, where it stops.
	public class PathMagic : MonoBehaviour
	{
		public Waypoint[] waypoints = new Waypoint[0];
		public Transform target;

		bool mPlaying;
		int mNext;

		public Waypoint[] Waypoints {
			get { return waypoints; }
			set { waypoints = value; }
		}

		Transform Moved { get { return target != null ? target : transform; } }

		public void Play ()
		{
			if (waypoints == null || waypoints.Length == 0) return;
			Moved.position = waypoints[0].position;
			mNext = 1;
			mPlaying = waypoints.Length > 1;
		}

		void Update ()
		{
			float step = Time.deltaTime;
			while (mPlaying && step > 0f) {
				if (mNext >= waypoints.Length) { mPlaying = false; return; }
				Vector3 toTarget = waypoints[mNext].position - Moved.position;
				float distance = toTarget.magnitude;
				float speed = waypoints[mNext - 1].velocity;
				if (speed <= 0f) return;
				if (distance > speed * step) {
					Moved.position = Moved.position + toTarget * (speed * step / distance);
					return;
				}
				Moved.position = waypoints[mNext].position;
				step -= distance / speed;
				mNext++;
				if (mNext >= waypoints.Length) mPlaying = false;
			}
		}
	}
}
