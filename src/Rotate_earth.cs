/*
 * Spins the object about its local x axis at rotate_speed degrees per second unless isStoped is
 * set.
 */
using UnityEngine;

public class Rotate_earth : MonoBehaviour
{

	
	public bool isStoped;
	public float rotate_speed = 20f;
	
	void Start ()
	{	
		
	}
	
	void Update ()
	{
		if(isStoped == false) {
			this.transform.Rotate(rotate_speed * Time.deltaTime,0,0);
		}
	}



}
