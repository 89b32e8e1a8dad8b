/*
 * Spins the object every physics step, adding speed degrees to its local Z angle, or to Y when
 * rotate_on_z is false.
 */
using UnityEngine;

public class always_circle_this : MonoBehaviour {
	
	
	public float speed = 0.7f;
	public bool rotate_on_z = true;
	
	private Vector3 global_onz;
	
	private void local_circle_this(){
		
		global_onz = transform.localEulerAngles;
	
		if(rotate_on_z)
		{
		global_onz.z = global_onz.z + speed;
		}else
		{
		global_onz.y = global_onz.y + speed;
		}
		
		transform.localEulerAngles = global_onz;
	}
	//Rotate object function
	void FixedUpdate () {
		local_circle_this();
	}
}
