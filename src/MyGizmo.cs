/*
 * Draws a coloured sphere at this object's position in the editor Scene view.
 */
using UnityEngine;

public class MyGizmo : MonoBehaviour {
	public Color _color = Color.yellow;
	public float _raduis = 0.3f;

	void OnDrawGizmos() {
		Gizmos.color = _color;
		Gizmos.DrawSphere(this.transform.position,_raduis);
	}
}
