/*
 * Slides the object along local z without end, wrapping around at both limits.
 */
using UnityEngine;

public class stage1_car_move : MonoBehaviour {
	public bool isReverse = false;

	public float max_z = 75f;
	public float min_z = -75f;
	public float move_speed = 1.5f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		float new_z = this.transform.localPosition.z;

		if (isReverse) {
			new_z -= Time.deltaTime * move_speed;
			// Wraps to the far end instead of clamping. With the defaults, the 150-unit run takes
			// 100 seconds at 1.5 units per second.
			if (new_z < min_z) {
				new_z = max_z;
			}
		} else {
			new_z += Time.deltaTime * move_speed;
			if (new_z > max_z) {
				new_z = min_z;
			}
		}

		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, new_z);
	}
}
