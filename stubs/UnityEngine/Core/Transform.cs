// Stand-in for UnityEngine's Transform (engine not available here): hierarchy with local/world position, rotation and scale kept consistent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform () { }

		/// <summary>
		/// Any vector is stored here, NaN or infinite ones too. Unity rejects such a position and
		/// logs an error.
		/// </summary>
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 localEulerAngles {
			get { return lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentT is null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT is null ? lr : parentT.rotation * lr; }
			set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Product of the scales up the chain (exact without rotated non-uniform parents).
		internal Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		internal Transform root { get { return parentT is null ? this : parentT.root; } }

		internal Vector3 TransformPoint (Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return parentT is null ? q : parentT.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint (Vector3 w)
		{
			Vector3 p = parentT is null ? w : parentT.InverseTransformPoint(w);
			return Divide(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		static Vector3 Divide (Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent (Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentT) || go.destroyed) return;
			for (Transform t = parent; !(t is null); t = t.parentT)
				if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make " + name + " a child of its own descendant."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.ActiveChain;
			if (!(parentT is null)) parentT.children.Remove(this);
			parentT = parent;
			if (!(parent is null)) {
				parent.children.Add(this);
				List<GameObject> tree = new List<GameObject>();
				go.Subtree(tree);
				foreach (GameObject g in tree) { g.scene = parent.go.scene; g.isAsset = parent.go.isAsset; }
			}
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				ls = parent is null ? ws : Divide(ws, parent.lossyScale);
			}
			if (wasActive != go.ActiveChain || go.isAsset) EngineHost.RefreshTree(go);
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here. Unity throws a
		/// UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild (int index) { return children[index]; }

		// A direct child by name (inactive ones too); a name with '/' walks down a path.
		public Transform FindChild (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.objName == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}

		// Euler angles in the object's own space.
		public void Rotate (float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
