/*
 * Makes the object bob back and forth horizontally between about -1051 and -955 in local x, by
 * 0.41 units each time OnGUI runs.
 */
using UnityEngine;

public class Menu_finger_move : MonoBehaviour {



	private float move_speed = 0.41f;
	 
	void Whee ()
	{
		if (transform.localPosition.x > -955) {
			// Above -955 the speed turns negative and below -1051 it turns positive. Between the
			// two it keeps its sign, so the object crosses the whole band before turning.
			move_speed = -1.0f * Mathf.Abs (move_speed);
				}else if (transform.localPosition.x < -1051) {
				move_speed = Mathf.Abs (move_speed);
					    }

		transform.localPosition = new Vector3 (transform.localPosition.x + move_speed, transform.localPosition.y, transform.localPosition.z);
	
	}
	
	/// <summary>
	/// OnGUI can run more than once per frame, so the speed follows GUI events rather than frames.
	/// </summary>
	void OnGUI()
	{Whee ();}
}
