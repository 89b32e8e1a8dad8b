/*
 * Drives an enemy unit that, once the host has shared sceneSlect, chases the nearest player within
 * 150 units. It turns toward the player and casts a forward ray to decide whether to advance, fire
 * or back away. Speeds and fire intervals are read from the string table
 * SET_arg.crazy_lockOn_unit, using the row which_machine. Network sync is raised as the player
 * gets closer, and the host destroys the object once the player has left beyond 320.
 */
using System;
using UnityEngine;

using TNet;

public class ai_thinking_and_fire : TNBehaviour {
	
	public GameObject bullet;
	public int which_machine ;

	int distance_allow = 1 ;

	int frontState ;
	
	Transform shot ;

	int sceneSlect = -1;//readonly
	GameObject theClosestPlayer ;	
	float closestDistance;
	EnemyLevel Complexity ;

	Vector3 translaVector3;
	Quaternion bigQua;

	GameObject[] all_player ;

	float all_player_distance ;
	int all_player_closest_index ;

	Vector3 fwd ;

	Vector3 debugRayOrigin;


	bool judegeFlag = true;

	bool turnFlag = true ;
	bool changeFlag = true ;
	bool peopleInRange = true ;
	
	void Start(){

		if (TNManager.isHosting) {
			
			Invoke("host_tell_random_code",1.6f);
		}

		shot = transform.Find ("for_paodan_shoot");
		Complexity = transform.GetComponent<ai_HP_manger> ().PlantLevel;
	}

	void host_tell_random_code () {
		sceneSlect = UnityEngine.Random.Range(0,9);
		// OthersSaved skips the host, which has already set its own value; later joiners still
		// receive it.
		tno.Send ("tell_client_random_code", Target.OthersSaved, sceneSlect);
	}
	
	void Update () {
		if (sceneSlect != -1) {
			
			if (judegeFlag) {
				theClosestPlayer = find_the_closest_player ();
				judegeFlag = false;
			}
			
			if (Event_clock_with_time._1s_ad) {
				
				distance_allow = Event_clock_with_time.easy_to_modify_time(sceneSlect);
				
				if (distance_allow % 6 == 0) {
					
					theClosestPlayer = find_the_closest_player ();
				}
				
				if (theClosestPlayer != null) {
					closestDistance = Vector3.Distance (transform.position, theClosestPlayer.transform.position);
				}
			}
			
			if (theClosestPlayer != null ) {
				
				if(closestDistance < 155 ){
					
					if(turnFlag){
						// The first entry within 155 enables Y_auto_sync with a 2.5 s timeout and
						// forces an immediate sync.
						change_sync_per_second(true,2.5f);
						this.gameObject.GetComponent<Y_auto_sync>().Sync_right_now();
						turnFlag = false ;
					}
					
					if(closestDistance < 150 ){
						
						// fwd and debugRayOrigin must be set before the ray is cast; it is recast
						// only when distance_allow is a multiple of 4 on a _1s_ad frame.
						if (Event_clock_with_time._1s_ad && distance_allow % 4 == 0) {
							fwd = transform.TransformDirection(Vector3.forward);
							debugRayOrigin = new Vector3(transform.position.x,transform.position.y + 0.5f,transform.position.z);
							frontState = what_is_in_front_of_me();
						}
						
						enermy_turn_around ();
						
						enermy_move_attack_controller();
						
						// Closer than 40, the sync timeout drops once to 0.38 s.
						if(changeFlag && closestDistance < 40 ){
							change_sync_per_second(true,0.38f);
							changeFlag = false ;
						}
					}
				}else{
					
					// peopleInRange makes sure the destroy call is issued only once.
					if(!turnFlag && peopleInRange && TNManager.isHosting && closestDistance > 320){
						
						peopleInRange = false;

						TNManager.Destroy (gameObject);
					}
				}
			}
		}
	}
	
	GameObject find_the_closest_player () {

		GameObject[] all_player = Event_clock_with_time.players_list;
		
		if(all_player.Length == 0) {
			return null;
		}

		all_player_closest_index = 0;

		if (all_player [0] != null) {
			closestDistance = Vector3.Distance (transform.position, all_player [0].transform.position);
		}
		
		for (int i = 0; i < all_player.Length; i ++ ) {
			if (all_player[i] == null){
				return null ;
			}
			
			all_player_distance = Vector3.Distance(transform.position, all_player[i].transform.position);
			
			if(all_player_distance < closestDistance) {
				closestDistance = all_player_distance;
				all_player_closest_index = i ;
			}
		}
		
		return all_player[all_player_closest_index];
	}
	
	void enermy_turn_around () {

		if (0 == Time.frameCount % 3) {
			
			translaVector3 = new Vector3(theClosestPlayer.transform.position.x - transform.position.x ,0 ,theClosestPlayer.transform.position.z - transform.position.z);

			bigQua = Quaternion.LookRotation(translaVector3);

			transform.rotation = Quaternion.Lerp (transform.rotation, bigQua, Time.deltaTime * 15);
		}
	}
	
	/// <summary>
	/// A positive frontState (player or Enemy_AI ahead) moves forward while distance_allow is 1–9
	/// or 16–24. It fires only at a player, when distance_allow divides evenly by column 5 of the
	/// table. Otherwise, when Complexity is not the default, frontState below -30 (obstacle over 30
	/// away) moves forward in windows 1–10 and 16–25. From -30 to -6 it reverses, e.g. -12 backs
	/// away; -5 to 0 holds still.
	/// </summary>
	void enermy_move_attack_controller(){
		
		if(frontState > 0){
			
			if( distance_allow > 0 && distance_allow < 10 ){
				
				transform.Translate(Vector3.forward* Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[which_machine,2]));
				
			}else if(distance_allow > 15 && distance_allow < 25 ){
				
				transform.Translate(Vector3.forward* Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[which_machine,2]));

			}
			
			if(Event_clock_with_time._1s_ad && frontState == 1 && distance_allow % int.Parse(SET_arg.crazy_lockOn_unit[which_machine,5]) == 0 ){
				
				transform.LookAt(theClosestPlayer.transform);
				
				if(TNManager.isHosting){
					TNManager.Create (bullet, shot.position, shot.rotation,true);
				}
			}
		}else{
			
			if( Complexity != default(EnemyLevel)){
				
				if(frontState < -30 ){
					
					if( distance_allow > 0 && distance_allow < 11){
						
						transform.Translate(Vector3.forward* Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[which_machine,2]));
						
					}else if(distance_allow > 15 && distance_allow < 26 ){
						
						transform.Translate(Vector3.forward* Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[which_machine,2]));
						
					}
				}else if(frontState < -5){
					
					transform.Translate(Vector3.back* Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[which_machine,2]));

				}
			}
		}
	}
	
	/// <summary>
	/// Returns 1 for a player, 2 for Enemy_AI, 0 for no hit within 150, and otherwise minus the
	/// truncated distance to the hit object's transform.
	/// </summary>
	int what_is_in_front_of_me () {

		RaycastHit hit;

		if (Physics.Raycast (debugRayOrigin, fwd, out hit, 150f)) {
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Players")) {
				return 1;
			} else if ((hit.collider.gameObject.layer == LayerMask.NameToLayer("Enemy_AI"))) {
				return 2;
			} else if (hit.collider != (Collider)null ) {
				return -1 * (int)Vector3.Distance(hit.collider.transform.position,transform.position);//shotage see the hit object
			} else {
				return 0;
			}
		} else {
			return 0;//noenermyhere
		}
	}


	[TNet.RFC]
	void change_sync_per_second (bool first,float minisec_){
		
		Y_auto_sync tm = this.gameObject.GetComponent<Y_auto_sync>();
		
		if (first) {
			tm.enabled = true ;
			tm.Sync_C_timeout = minisec_ ;
		}else{
			tm.enabled = false ;
		}
	}

	[TNet.RFC]
	void tell_client_random_code ( int sceneSlect) {
		this.sceneSlect = sceneSlect;
	}
}
