/*
 * A shell that pushes itself with a constant acceleration taken from row 0 of
 * SET_arg.crazy_lockOn_unit. On its first contact with an object of a different name, it spawns an
 * explosion ring there, damages Players-layer targets on the host, and destroys itself.
 */
using UnityEngine;

public class ai_bullet_tank1 : MonoBehaviour {

	public Transform AOE_pref;//会爆炸的爆炸圈
	int info_row=0;
	Vector3 dir;
    public GameObject explode_pref;

	void Awake () {
		info_row = 0;
		Transform forwardPos = transform.Find ("for_rocket_addforce_direction");
		// Points from the marker child to the shell, so the push runs away from that marker.
		dir = transform.position - forwardPos.position;
		int speed_cla = int.Parse (SET_arg.crazy_lockOn_unit [info_row, 3]);
		// x and z are scaled by integer column 3, and y is replaced by float column 4. For
		// example, (0, 0.2, -1) with 20 and 0.5 becomes (0, 0.5, -20).
		dir = new Vector3 (dir.x * speed_cla, float.Parse(SET_arg.crazy_lockOn_unit [info_row, 4]), dir.z * speed_cla);
		rigidbody.AddForce (dir, ForceMode.Acceleration);
        if (!SET_arg.misson_3_F && explode_pref != null)
        {
            Instantiate(explode_pref, transform.position, transform.rotation);
        }
    }

	void FixedUpdate () {
		rigidbody.AddForce (dir, ForceMode.Acceleration);
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name != gameObject.name) {
			// The first contact point positions the ring, and its normal tilts the ring's up axis
			// to match the surface.
			ContactPoint point = collision.contacts [0];
			Quaternion rotation = Quaternion.FromToRotation (Vector3.up, point.normal);
			Vector3 position = point.point;
			Instantiate (AOE_pref, position, rotation);
			if (collision.gameObject.layer == LayerMask.NameToLayer ("Players") && TNManager.isHosting) {
				collision.gameObject.GetComponent<main_HP_manager> ().HP_change(-20, -1);
			}
			Destroy (gameObject);
		}
	}
}
