// Stand-in for UnityEngine's NavMeshAgent (engine not available here): the agent walks straight to its destination,
// kept on the walkable area that the scene's NavMesh gives.
using System;

namespace UnityEngine
{
	// Stand-in for the scene's baked NavMesh: the floor's walkable rectangle in x and z, set by host/ with a scene that
	// has one (an empty one holds no agent back).
	public static class NavMesh
	{
		public static Rect walkableArea;

		internal static Vector3 OnArea (Vector3 p)
		{
			Rect a = walkableArea;
			if (a.width <= 0f) return p;
			return new Vector3(Mathf.Clamp(p.x, a.x, a.x + a.width), p.y, Mathf.Clamp(p.z, a.y, a.y + a.height));
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;	// degrees a second, turning the transform toward the way it walks
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		Vector3 target;
		bool hasPath, stopped;

		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
		}

		public bool SetDestination (Vector3 target)
		{
			if (!isActiveAndEnabled) return false;
			this.target = NavMesh.OnArea(target);
			hasPath = true;
			return true;
		}

		// Puts the agent there at once and drops its path.
		public bool Warp (Vector3 newPosition)
		{
			transform.position = NavMesh.OnArea(newPosition);
			hasPath = false;
			return true;
		}

		public void Stop ()
		{
			stopped = true;
		}

		public void Resume () { stopped = false; }

		internal static void UpdateAll (float dt)
		{
			if (dt <= 0f) return;
			foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>())
				if (a.isActiveAndEnabled) a.Step(dt);
		}

		void Step (float dt)
		{
			if (!hasPath || stopped) return;
			Transform t = transform;
			Vector3 to = target - t.position;
			float left = to.magnitude - stoppingDistance;
			if (left <= 1e-4f) return;
			Vector3 dir = to / to.magnitude;
			float step = Math.Min(speed * dt, left);
			t.position = t.position + dir * step;

			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude < 1e-8f) return;
			Quaternion from = t.rotation, look = Quaternion.LookRotation(flat);
			float dot = Math.Min(1f, Math.Abs(from.x * look.x + from.y * look.y + from.z * look.z + from.w * look.w));
			float angle = (float)(2.0 * Math.Acos(dot) * 180.0 / Math.PI);
			float turn = angularSpeed * dt;
			t.rotation = angle <= turn ? look : Quaternion.Slerp(from, look, turn / angle);
		}
	}
}
