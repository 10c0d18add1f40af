// Stand-in for UnityEngine's physics module (engine not available here): rigidbodies, simple colliders, triggers, contacts, raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0 }

	public class PhysicMaterial : Object
	{
		public float bounciness;
		internal int ownerId;	// the collider whose own instance this is (Collider.material makes one)
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		bool kinematic;

		// Turning kinematic stops the body.
		public bool isKinematic {
			get { return kinematic; }
			set { if (value) velocity = Vector3.zero; kinematic = value; }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial shared;

		// As in the engine: reading gives this collider its own copy of the material (a default one if none).
		public PhysicMaterial material {
			get {
				if (shared is null || shared.ownerId != GetInstanceID()) {
					PhysicMaterial own = new PhysicMaterial();
					own.name = (shared is null ? "Default" : shared.name) + " (Instance)";
					own.bounciness = shared is null ? 0f : shared.bounciness;
					own.ownerId = GetInstanceID();
					shared = own;
				}
				return shared;
			}
			set { shared = value; }
		}

		internal float Bounciness { get { return shared is null ? 0f : shared.bounciness; } }

		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; !(t is null); t = t.parentT) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return !destroyed && enabled && !(go is null) && !go.isAsset && go.ActiveChain; } }

		internal virtual Shape GetShape () { return Shape.Point(transform.position, 0f); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Shape GetShape ()
		{
			Transform t = transform;
			Vector3 h = Vector3.Scale(size, t.lossyScale) * 0.5f;
			return Shape.Box(t.TransformPoint(center), t.rotation, new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Shape GetShape ()
		{
			Vector3 s = transform.lossyScale;
			float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return Shape.Point(transform.TransformPoint(center), radius * k);
		}
	}

	// Only what compiles ARPGPlayerMove, which no scene places: Move moves it by the motion.
	public class CharacterController : Component
	{
		/// <summary>
		/// Always false in this stub, whereas in the engine it tells whether the controller touched
		/// ground during its last Move.
		/// </summary>
		public bool isGrounded { get { return false; } }

		/// <summary>
		/// Always returns None and passes through every collider, unlike the engine, whose Move
		/// stops the motion against colliders and flags the sides that were hit.
		/// </summary>
		public CollisionFlags Move (Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}

	// Passed to OnCollisionEnter: the other collider of the contact.
	public class Collision
	{
		readonly Collider other;

		internal Collision (Collider other) { this.other = other; }

		public Collider collider { get { return other; } }
	}

	// A collider in world space: a segment a-b swept by radius r (sphere: a == b), or an oriented box.
	internal struct Shape
	{
		internal bool box;
		internal Vector3 a, b;
		internal float r;
		internal Quaternion q;
		internal Vector3 h;

		internal static Shape Point (Vector3 p, float r) { Shape s = new Shape(); s.a = p; s.b = p; s.r = r; return s; }

		internal static Shape Box (Vector3 c, Quaternion q, Vector3 h) { Shape s = new Shape(); s.box = true; s.a = c; s.b = c; s.q = q; s.h = h; return s; }

		internal Vector3 ClosestOnBox (Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(q) * (p - a);
			l = new Vector3(Math.Max(-h.x, Math.Min(h.x, l.x)), Math.Max(-h.y, Math.Min(h.y, l.y)), Math.Max(-h.z, Math.Min(h.z, l.z)));
			return a + q * l;
		}

		// Distance from p to the shape's surface, 0 inside.
		internal float Distance (Vector3 p)
		{
			if (box) return (p - ClosestOnBox(p)).magnitude;
			return Math.Max(0f, (p - Physics.ClosestOnSegment(p, a, b)).magnitude - r);
		}

		// World axis-aligned half extents of the box.
		internal Vector3 AabbHalf ()
		{
			Vector3 x = q * new Vector3(h.x, 0f, 0f), y = q * new Vector3(0f, h.y, 0f), z = q * new Vector3(0f, 0f, h.z);
			return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
		}
	}

	public static class Physics
	{
		/// <summary>
		/// A fixed, read-only value here; in the engine Physics.gravity starts as this same vector
		/// but can be set.
		/// </summary>
		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		const float Keep = 0.005f;	// a solid contact lasts while the gap stays under this
		const float BounceThreshold = 2f;	// slower contacts do not bounce (the engine's default)
		static Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
		static HashSet<long> contacts = new HashSet<long>();

		// One fixed step: integrate the free bodies, then overlap tests, push-out and bounce, then the messages.
		internal static void Simulate (float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
				rb.transform.position = rb.transform.position + rb.velocity * dt;
			}

			List<Collider> all = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Shape> shapes = new List<Shape>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.Live) { all.Add(c); bodies.Add(c.attachedRigidbody); shapes.Add(c.GetShape()); }

			List<KeyValuePair<Collider, KeyValuePair<string, object>>> messages = new List<KeyValuePair<Collider, KeyValuePair<string, object>>>();
			Dictionary<long, Collider[]> nowTriggers = new Dictionary<long, Collider[]>();
			HashSet<long> nowContacts = new HashSet<long>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider ca = all[i], cb = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra is null && rb is null || ReferenceEquals(ra, rb)) continue;
					long key = Key(ca, cb);
					Vector3 n; float depth;
					if (ca.isTrigger || cb.isTrigger) {
						if (!Contact(shapes[i], shapes[j], out n, out depth) || depth < 0f) continue;
						nowTriggers[key] = new Collider[] { ca, cb };
						string msg = triggers.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
						Queue(messages, ca, msg, cb);
						Queue(messages, cb, msg, ca);
						continue;
					}
					bool da = !(ra is null) && !ra.isKinematic, db = !(rb is null) && !rb.isKinematic;
					if (!da && !db) continue;
					if (!Contact(shapes[i], shapes[j], out n, out depth)) continue;
					bool touching = contacts.Contains(key);
					if (depth <= 0f && !(touching && depth > -Keep)) continue;
					nowContacts.Add(key);
					if (depth > 0f) {
						Resolve(da ? ra : null, db ? rb : null, n, depth, Math.Max(ca.Bounciness, cb.Bounciness));
						shapes[i] = ca.GetShape();
						shapes[j] = cb.GetShape();
					}
					if (!touching) {
						// Only the enter message is sent for solid contacts; the engine also sends
						// OnCollisionStay while the pair touches and OnCollisionExit when it
						// parts.
						Queue(messages, ca, "OnCollisionEnter", new Collision(cb));
						Queue(messages, cb, "OnCollisionEnter", new Collision(ca));
					}
				}
			}
			// A pair that ended while both colliders are still in play gets its exit (not one that was disabled or destroyed).
			foreach (KeyValuePair<long, Collider[]> old in triggers) {
				if (nowTriggers.ContainsKey(old.Key)) continue;
				Collider ca = old.Value[0], cb = old.Value[1];
				if (!ca.Live || !cb.Live) continue;
				Queue(messages, ca, "OnTriggerExit", cb);
				Queue(messages, cb, "OnTriggerExit", ca);
			}
			triggers = nowTriggers;
			contacts = nowContacts;

			foreach (KeyValuePair<Collider, KeyValuePair<string, object>> m in messages) {
				Collider to = m.Key;
				if (to.destroyed || to.go is null || to.go.destroyed) continue;
				to.go.SendMessage(m.Value.Key, m.Value.Value, SendMessageOptions.DontRequireReceiver);
				Rigidbody body = to.attachedRigidbody;
				if (!(body is null) && body.go != to.go && !body.go.destroyed)
					body.go.SendMessage(m.Value.Key, m.Value.Value, SendMessageOptions.DontRequireReceiver);
			}
		}

		static long Key (Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		static void Queue (List<KeyValuePair<Collider, KeyValuePair<string, object>>> q, Collider to, string msg, object arg)
		{
			q.Add(new KeyValuePair<Collider, KeyValuePair<string, object>>(to, new KeyValuePair<string, object>(msg, arg)));
		}

		// n points from b to a. Free bodies are pushed apart; the closing normal speed is reversed times the bounciness.
		static void Resolve (Rigidbody a, Rigidbody b, Vector3 n, float depth, float bounce)
		{
			// Two free bodies split the push-out and the impulse equally here, and this stub's
			// Rigidbody has no mass; the engine weighs both by each body's mass.
			float share = a is null || b is null ? 1f : 0.5f;
			if (!(a is null)) a.transform.position = a.transform.position + n * (depth * share);
			if (!(b is null)) b.transform.position = b.transform.position - n * (depth * share);
			Vector3 va = a is null ? Vector3.zero : a.velocity, vb = b is null ? Vector3.zero : b.velocity;
			float closing = Vector3.Dot(va - vb, n);
			if (closing >= 0f) return;
			if (closing > -BounceThreshold) bounce = 0f;
			float j = -(1f + bounce) * closing * share;
			if (!(a is null)) a.velocity = a.velocity + n * j;
			if (!(b is null)) b.velocity = b.velocity - n * j;
		}

		// Overlap of two shapes: depth > 0 when they overlap (negative: the gap), n the direction to push A out of B.
		internal static bool Contact (Shape A, Shape B, out Vector3 n, out float depth)
		{
			n = Vector3.up;
			depth = 0f;
			// Two boxes are tested by their world axis-aligned bounds, so a rotated box collides
			// across a larger volume than in the engine, which tests the oriented boxes
			// themselves.
			if (A.box && B.box) {
				Vector3 ha = A.AabbHalf(), hb = B.AabbHalf(), d = A.a - B.a;
				float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y), oz = ha.z + hb.z - Math.Abs(d.z);
				depth = Math.Min(ox, Math.Min(oy, oz));
				if (depth == oy) n = new Vector3(0f, d.y < 0f ? -1f : 1f, 0f);
				else if (depth == ox) n = new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f);
				else n = new Vector3(0f, 0f, d.z < 0f ? -1f : 1f);
				return true;
			}
			if (A.box) {
				bool hit = Contact(B, A, out n, out depth);
				n = -n;
				return hit;
			}
			if (B.box) {
				Shape box = B;
				Vector3 p = ClosestOnSegmentToShape(A.a, A.b, box);
				Vector3 c = box.ClosestOnBox(p), d = p - c;
				float dist = d.magnitude;
				if (dist > 1e-6f) {
					n = d / dist;
					depth = A.r - dist;
					return true;
				}
				// The core is inside the box: out through the nearest face.
				Vector3 l = Quaternion.Inverse(box.q) * (p - box.a);
				float fx = box.h.x - Math.Abs(l.x), fy = box.h.y - Math.Abs(l.y), fz = box.h.z - Math.Abs(l.z);
				float f = Math.Min(fx, Math.Min(fy, fz));
				Vector3 local = f == fy ? new Vector3(0f, l.y < 0f ? -1f : 1f, 0f) : f == fx ? new Vector3(l.x < 0f ? -1f : 1f, 0f, 0f) : new Vector3(0f, 0f, l.z < 0f ? -1f : 1f);
				n = box.q * local;
				depth = A.r + f;
				return true;
			}
			Vector3 pa, pb;
			ClosestSegmentSegment(A.a, A.b, B.a, B.b, out pa, out pb);
			Vector3 between = pa - pb;
			float len = between.magnitude;
			if (len > 1e-6f) n = between / len;
			depth = A.r + B.r - len;
			return true;
		}

		internal static Vector3 ClosestOnSegment (Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f) return a;
			float t = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len2));
			return a + ab * t;
		}

		// The point of segment a-b nearest to the shape (the distance is convex along the segment).
		static Vector3 ClosestOnSegmentToShape (Vector3 a, Vector3 b, Shape s)
		{
			if ((b - a).sqrMagnitude < 1e-12f) return a;
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++) {
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (s.Distance(a + (b - a) * m1) <= s.Distance(a + (b - a) * m2)) hi = m2; else lo = m1;
			}
			return a + (b - a) * ((lo + hi) * 0.5f);
		}

		static void ClosestSegmentSegment (Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
			float s, t;
			if (a < 1e-12f && e < 1e-12f) { s = 0f; t = 0f; }
			else if (a < 1e-12f) { s = 0f; t = Clamp01(f / e); }
			else {
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f) { t = 0f; s = Clamp01(-c / a); }
				else {
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		static float Clamp01 (float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }

		// The nearest collider the ray enters within maxDistance, among the layers in layerMask (triggers included).
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			Vector3 dir = ray.direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
				Shape s = c.GetShape();
				if (s.Distance(ray.origin) <= 1e-4f) continue;
				float lo = 0f, hi = Math.Min(maxDistance, 1e5f);
				for (int i = 0; i < 100; i++) {
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					if (s.Distance(ray.origin + dir * m1) <= s.Distance(ray.origin + dir * m2)) hi = m2; else lo = m1;
				}
				float tMin = (lo + hi) * 0.5f;
				if (s.Distance(ray.origin + dir * tMin) > 1e-4f) continue;
				float enter = 0f, inside = tMin;
				for (int i = 0; i < 60; i++) {
					float m = (enter + inside) * 0.5f;
					if (s.Distance(ray.origin + dir * m) > 1e-4f) enter = m; else inside = m;
				}
				if (inside < best) {
					best = inside;
					// Only the point is filled in here; the engine's hit also carries the
					// collider, surface normal and distance.
					hitInfo.point = ray.origin + dir * inside;
				}
			}
			return best <= maxDistance;
		}
	}
}
