/*
 * Launches a thrown projectile with an impulse when it is created and explodes on its first
 * contact. On the host, the explosion also damages every collider on the Players layer within a
 * configured radius.
 */
using UnityEngine;


public class ai_shou_lei : MonoBehaviour {

    public Transform ExplosionPrefab ;
    
	private Quaternion anagle ;
    
	private Vector3 anewVector3 ;

	[SerializeField] GameObject ExplosionAudio ;

	public float pushSpeed = 1.6f;
	public float powerSpeed = 3.8f;

	public bool can_play_sound = true;

	void Awake () {

		if (SET_arg.misson_3_F == false) {
			AudioSource audio ;
			if (audio = transform.GetComponent<AudioSource>() ) {
				audio.Play() ;
			}
		}

        Transform ex_point = transform.Find("for_rocket_addforce_direction");
		// The direction is taken before the 70° tilt below, so the child's untilted offset sets
		// the throw direction.
		Vector3 shoot_direction = transform.position - ex_point.position;
		transform.localEulerAngles = new Vector3(70.0f,0.0f,0.0f);
		shoot_direction *= powerSpeed;
		GetComponent<Rigidbody>().AddForceAtPosition(new Vector3(shoot_direction.x,pushSpeed,shoot_direction.z),new Vector3(0,0.2f,0),ForceMode.Impulse);
	
	}
	
	void OnCollisionEnter( Collision collisionInfo ) {
		ContactPoint contact = collisionInfo.contacts[0];
		 anagle = Quaternion.FromToRotation (Vector3.up, contact.normal);
		 anewVector3 = contact.point ;
		
		Instantiate(ExplosionPrefab, anewVector3, anagle);

		if (SET_arg.misson_3_F == false && can_play_sound) {
			Instantiate(ExplosionAudio, transform.position, transform.rotation);
		}

		if (TNManager.isHosting) {
			// The radius is parsed from the string table SET_arg.crazy_lockOn_weapon. The layer
			// mask limits hits to Players, and each collider that has a main_HP_manager loses 20.
			Collider[] hitColliders = Physics.OverlapSphere (anewVector3, float.Parse(SET_arg.crazy_lockOn_weapon[2,2]), 1 << LayerMask.NameToLayer ("Players"));
			int strong = 20 ;
			main_HP_manager temp ;
			for (int i = 0; i < hitColliders.Length; i++) {
				if(temp = hitColliders [i].gameObject.GetComponent<main_HP_manager> () ){
					temp.HP_change (-1 * strong, -1);
				}
			}
		}

		Destroy (gameObject);
	}
}
