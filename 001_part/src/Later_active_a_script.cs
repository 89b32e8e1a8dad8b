/*
 * Enables the object's UILabel and TypewriterEffect 0.25 seconds after Start, so the typed text
 * begins slightly after the scene appears.
 */
using UnityEngine;

public class Later_active_a_script : MonoBehaviour {


	void Start () {
	
		Invoke ("active_script", 0.25f);
	
	}
	

	void active_script()
	{ 
		gameObject.transform.GetComponent<UILabel> ().enabled = true;
		gameObject.transform.GetComponent<TypewriterEffect> ().enabled = true;
	}
	
}
