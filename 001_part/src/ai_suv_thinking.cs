/*
 * Drives a networked ground vehicle that starts moving once a horizontal ray shows the nearest
 * player, or another Enemy_AI object, in its line. From then on it drives between three child
 * waypoints and fires while the player is closer than 90. The host picks sceneSlect and sends it
 * saved to all peers; until it arrives, Update does nothing. Starting to move and reversing are
 * broadcast by RFC, while route following runs locally on each peer.
 */
using System;
using UnityEngine;

using TNet;

public class ai_suv_thinking : TNBehaviour {

	public int wayPresentSpeed = 3 ;

	public int EachWayMaxSpeed = 16 ;

	

	Transform shot ;
	Transform way_1 ;
	Transform way_2 ;
	Transform way_3 ;

	//move and fire control
	public GameObject enermy_pao ;
	public GameObject enermy_pao_fire ;
	public GameObject enermy_pao_spare ;
	
	GameObject bullet_to_used ;
	
	int movestep = 1 ;
	bool firestep = false ;

	bool futureControl = true ;
	
	//the env situation
	int sceneSlect = -1; 
	
	//the closest player
	GameObject theClosestPlayer ;
	
	float closestDistance;
	
	bool once = true ;
	
	GameObject[] all_player_now;
	
	//change wayTo go automatic
	Transform mr;

	int turnAroundFlag ;

	/// <summary>
	/// Index 0 is the position when the route was built; auto_move only targets indices 1–3, taken
	/// from pos1–pos3.
	/// </summary>
	Vector3[] transformWay = new Vector3[4]; 

	int autoMoveFlag = 1 ;

	float MatrixDistance;
	Vector3 MatrixTranslation ;
	Quaternion MatrixQ ;


	public bool changeBullet ;

	// for go back controle
	int turnControl ;

	bool reversalFlag = true ;


	void Awake () {
		shot = transform.FindChild ("for_shoot");

		if (TNManager.isHosting) {
			// The 1.6 s delay comes before the host's pick; Target.AllSaved stores the call, so
			// peers that join later also receive it.
			Invoke ("host_tell_random_code", 1.6f);
		}

		way_1 = transform.FindChild ("move_ways").FindChild ("pos1");
		way_2 = transform.FindChild ("move_ways").FindChild ("pos2");
		way_3 = transform.FindChild ("move_ways").FindChild ("pos3");
		mr = transform.FindChild ("move_ways");

		creat_new_ways (false);

		set_this_level ();
	}

	[TNet.RFC]
	void change_sync_per_second (bool first,float minisec_){
		
		Y_auto_sync tm = GetComponent<Y_auto_sync>();
		
		if (first) {
			tm.enabled = true ;
			tm.Sync_C_timeout = minisec_ ;
		}else{
			tm.enabled = false ;
		}
	}

	[TNet.RFC]
	void begin_move(){
		firestep = true ;

		if(SET_arg.misson_3_F == false){
			transform.GetComponent<AudioSource>().Play() ;
		}
	}

	void host_tell_random_code () {
		sceneSlect = UnityEngine.Random.Range(0,9);
		tno.Send ("tell_client_random_code", Target.AllSaved, sceneSlect);
	}
	

	void Update () {
		if (sceneSlect != -1) {
			
			if (once) {
				theClosestPlayer = find_the_closest_player ();

				once = false;
			}

			if (Event_clock_with_time._1s_ad) {

				movestep = Event_clock_with_time.easy_to_modify_time (sceneSlect) ; 

				if (movestep % 6 == 0) {

					theClosestPlayer = find_the_closest_player ();
				}

				if (theClosestPlayer != null) {
					closestDistance = Vector3.Distance (transform.position, theClosestPlayer.transform.position);
				}
			}
			
			
			if (theClosestPlayer != null ) {

				if(closestDistance < 115 ){

					if(futureControl){
						// Called directly, not sent. It turns on Y_auto_sync with a 3 s timeout on
						// this peer only, once per object.
						change_sync_per_second(true,3f);
					
						futureControl = false ;
					}

					if(closestDistance < 123 ){

						// Checks only on even stamps while not yet moving; the shot transform is
						// aimed first because where_is_my_target casts from it.
						if (firestep == false && Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp == 2 * ( Event_clock_with_time.i_stamp / 2 ) ){
						
							if(theClosestPlayer != null){
								shot.LookAt(theClosestPlayer.transform);
							}

							turnControl = where_is_my_target();

							if(TNManager.isHosting){
								if(turnControl == 1 || turnControl == 2 ){//in players' sight

									tno.Send("begin_move",Target.All);
									firestep = true ;
								}// or in enermy ai
							}
						
						}

						if(firestep){
							auto_move();

							if(closestDistance < 90){
								auto_fire();
							}
						}

					}
				}else{
				
					if(!futureControl){
						// Only objects that have been in range before (futureControl is false) are
						// removed, and only by the host, once beyond 305.
						if(TNManager.isHosting && closestDistance > 305 ){
							TNManager.Destroy (gameObject);
						}
					}
				}

			}
		}
	}
	
	GameObject find_the_closest_player () {

		all_player_now = Event_clock_with_time.players_list;


		if( all_player_now.Length == 0) {
			return null;
		}
		
		int all_player_closest_index = 0;

		if (all_player_now [0] != null) {
			closestDistance = Vector3.Distance (transform.position, all_player_now [0].transform.position);
		}

		for (int i = 0; i < all_player_now.Length; i ++ ) {

			if (all_player_now[i] == null){
				return null ;
			}
		
			float distanceTem = Vector3.Distance(transform.position, all_player_now[i].transform.position);
				
			if(distanceTem < closestDistance) {
				closestDistance = distanceTem;
				all_player_closest_index = i ;
			}
		}
		
		return all_player_now[all_player_closest_index];
	}


	/// <summary>
	/// Casts up to 160 units, flat at body height, from below the shot point toward the player. It
	/// returns 1 for Players, 2 for Enemy_AI, 0 for no hit, and otherwise minus the truncated
	/// distance to the hit object's transform, e.g. 12.7 units gives -12.
	/// </summary>
	int where_is_my_target(){

		Vector3 rayOrigin = new Vector3(shot.transform.position.x, transform.position.y, shot.transform.position.z) + new Vector3(0,0,0);

		RaycastHit hit;
		Vector3 rayDirection = new Vector3(theClosestPlayer.transform.position.x - shot.transform.position.x,0,theClosestPlayer.transform.position.z - shot.transform.position.z);
		
		if (Physics.Raycast (rayOrigin, rayDirection, out hit, 160f)) {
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
	void back_off_now (Vector3 toWich,Vector3 nagle) {
		
		transform.position = toWich ;
		transform.eulerAngles = nagle ;

		//Reset the fellow things
		creat_new_ways (false);
		// Must come after creat_new_ways, which resets the flag to 1; this sends the vehicle to
		// pos3 of the freshly aligned route.
		autoMoveFlag = 3;

		turnAroundFlag = 0 ;
	}

	void turn_flag_change(){
		reversalFlag = true ;
	}
	
	void OnCollisionEnter( Collision Objinfo ) {

		if (TNManager.isHosting) {
			
			// Hitting a player reverses at once. reversalFlag then blocks further player-triggered
			// reversals for 1.3 s.
			if (Objinfo.gameObject.layer == LayerMask.NameToLayer ("Players") && reversalFlag) {
				
					tno.Send("back_off_now",Target.All,transform.position,transform.eulerAngles);

					reversalFlag = false ;

					Invoke("turn_flag_change",1.3f);

					return ;
			}

			// Other collisions count up; from the second one on, each broadcasts back_off_now,
			// which sets the count back to 0.
			turnAroundFlag = turnAroundFlag + 1;

			if(turnAroundFlag > 1){

				tno.Send("back_off_now",Target.All,transform.position,transform.eulerAngles);
			}

		}
	}

	void creat_new_ways(bool has_target){

		if (has_target) {
			if(theClosestPlayer != null){
				// Rotating the parent move_ways moves pos1–pos3 with it, so the next route points
				// toward the player.
				mr.LookAt(theClosestPlayer.transform);//so the ways will be change , too
			}
		} else {
			
			mr.localEulerAngles = new Vector3(0,0,0);
		}

		transformWay [0] = transform.position;
		transformWay [1] = way_1.transform.position;
		transformWay [2] = way_2.transform.position;
		transformWay [3] = way_3.transform.position;

		autoMoveFlag = 1;
	}
	
	void change_way_to_go(){
		
		// Sends the vehicle toward pos3 when the player is closer than 13, checked on stamps that
		// are multiples of 6.
		if (Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp == 6 * (Event_clock_with_time.i_stamp /6) && closestDistance < 13) {
			
			autoMoveFlag = 3 ;
		}
	}

	void auto_move () {

		change_way_to_go ();
		
		MatrixDistance = Vector3.Distance (transform.position,transformWay[autoMoveFlag]);
		MatrixTranslation = new Vector3(transformWay[autoMoveFlag].x - transform.position.x ,0 ,transformWay[autoMoveFlag].z - transform.position.z);
		MatrixQ = Quaternion.LookRotation(MatrixTranslation);


		// Farther than 8 units, it turns gradually and drives forward at EachWayMaxSpeed (16).
		// Within 8 units, pos1 advances to pos2, and pos2 or pos3 rebuilds the route aimed at the
		// player.
		if (MatrixDistance > 8) {

			transform.rotation = Quaternion.Lerp (transform.rotation, MatrixQ, Time.deltaTime * 4);
			
			transform.Translate(Vector3.forward* Time.deltaTime * EachWayMaxSpeed);
		}else if( autoMoveFlag == 1 ){
			autoMoveFlag = 2;
		}else if( autoMoveFlag == 2 || autoMoveFlag == 3 ){
			creat_new_ways(true);
		}
	}
	
	void auto_fire () {

		// Host only, on stamps where movestep is a multiple of 3; the shot is levelled toward the
		// player before spawning.
		if (movestep % 3 == 0 && Event_clock_with_time._1s_ad && TNManager.isHosting) {

			Vector3 u = new Vector3(theClosestPlayer.transform.position.x - shot.position.x,0,theClosestPlayer.transform.position.z - shot.position.z);
			shot.rotation = Quaternion.LookRotation(u);

			TNManager.Create (bullet_to_used, shot.position, shot.rotation,true);
		}
	}

	[TNet.RFC]
	void tell_client_random_code ( int sceneSlect) {
		this.sceneSlect = sceneSlect;
	}


	void set_this_level () {

		if (changeBullet) {
			bullet_to_used = enermy_pao_fire;	
		}else{
			bullet_to_used = enermy_pao;	
		}

	}

	void destroy_it () {
		TNManager.Destroy (gameObject);
	}

}
