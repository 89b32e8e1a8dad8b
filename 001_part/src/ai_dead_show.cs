/*
 * Sinks the object 0.012 units per frame, so speed follows frame rate.
 */
using UnityEngine;

public class ai_dead_show : MonoBehaviour {

	void Update () {
		Vector3 pos = transform.position;
		pos.y -= 0.012f;
		transform.position = pos;
	}
}
