/*
 * Deactivates its GameObject time_for_disappear seconds after each enable, so every activation
 * hides itself again.
 */
using UnityEngine;

public class Menu_invoke_disappear : MonoBehaviour {

	public float time_for_disappear = 0.6f;
	
	void OnEnable(){ 
		Invoke ("do_not_show_me", time_for_disappear);
		
	}

	void do_not_show_me()
	{
		gameObject.SetActive (false);
		
	}
}
