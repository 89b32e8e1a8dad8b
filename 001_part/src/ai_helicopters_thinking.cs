/*
 * Runs a networked helicopter in two phases. While firstFly is true, the first time a player is
 * within 46 units the host broadcasts a climb-and-leave sequence; it ends with the object parked
 * at standA and deactivated. Once firstFly is false, the host starts repeating bombing passes. RFC
 * handlers on every peer move the helicopter on Invoke timers, but only the host spawns bombs.
 */
using System;
using UnityEngine;

using TNet;

public class ai_helicopters_thinking : TNBehaviour {

	public Transform airPick ;
	/// <summary>
	/// 0 means hover, 1 means climb at 3 units/s and 2 means fly forward at 25 units/s; the motion
	/// is applied at the end of each Update.
	/// </summary>
	int flyStep = 0 ;
	Vector3 standA ;
	Vector3 standB ;
	public bool firstFly = true ;

	public GameObject bomb ;

	Transform fireP ;

	GameObject theClosestPlayer ;

	/// <summary>
	/// Starts at 100 so the 46-unit trigger cannot fire before a player has been measured.
	/// </summary>
	float closestDistance = 100.0f ;
	bool inRange = true ;
	bool inFire = true ;

	bool fireStart = false ;
	int firePlay ;
	int randomStep ;
	int waitTime = 40 ;

	void Start(){

		standA = airPick.FindChild ("1").transform.position ;
		standB = airPick.FindChild ("2").transform.position ;

		fireP = transform.FindChild ("fire_point") ;
	}

	void Update () {

		if (Event_clock_with_time._1s_ad) {
			// Integer division makes this true only on multiples of 6: 12 passes, but 13 gives
			// 6*(13/6) = 12 and fails. The target is not refreshed while flying forward.
			if (flyStep != 2 && Event_clock_with_time.i_stamp == 6 * (Event_clock_with_time.i_stamp /6)) {
				theClosestPlayer = find_the_closest_player ();
			}

			if (theClosestPlayer != null) {
				closestDistance = Vector3.Distance (theClosestPlayer.transform.position, transform.position);
			}
		}

		if (firstFly) {
			if (inRange && TNManager.isHosting && closestDistance<46/*any player has come into range*/) {
				tno.Send("show_leave_movie",Target.All);//host play the show
			}

		} else {
			// inFire is cleared at once, so this only starts plane_task_control, which then
			// re-schedules itself.
			if(inFire && TNManager.isHosting){
				plane_task_control();
				inFire = false ;
			}

			if(fireStart && TNManager.isHosting){
				throw_bomb();
			}
		}

		if (flyStep == 1) {
			transform.Translate(Vector3.up * 3 * Time.deltaTime);
		}

		if (flyStep == 2) {
			transform.Translate(Vector3.forward * 25 * Time.deltaTime);
		}
	}



	[TNet.RFC]
	void show_leave_movie () {
		inRange = false ;
		go_away_up ();
		Invoke ("go_away_forward",3.1f);
		Invoke ("go_away_finshed",15.0f);
	}

	void go_away_up(){
		flyStep = 1;
	}
	void go_away_forward(){
		flyStep = 2;
	}
	void go_away_finshed(){
		flyStep = 0;
		firstFly = false ;
		transform.position = standA;
		gameObject.SetActive(false);
	}

	void plane_task_control(){
		if (theClosestPlayer != null) {
			firePlay = (int)theClosestPlayer.gameObject.GetComponent<TNObject> ().uid;
			System.Random rnd = new System.Random();
			// Next(1,3) excludes 3, so the pass starts from point 1 (standA) or point 2 (standB).
			randomStep = rnd.Next(1,3);


			tno.Send("bomb_step0",Target.All,randomStep,firePlay);
		}
		
		// Repeats every waitTime (40) seconds, even when no player was found.
		Invoke ("plane_task_control", waitTime);

	}

	[TNet.RFC]
	void bomb_step0(int randomStep,int firePlay){
		theClosestPlayer = TNObject.Find(((uint)firePlay)).gameObject ;

		if (randomStep == 1) {
			transform.position = standA;
			transform.LookAt (new Vector3 (standA.x + 20.0f, standA.y, standA.z));
		} else {
			transform.position = standB;
			transform.LookAt (new Vector3 (standB.x - 20.0f, standB.y, standB.z));
		}
		
		go_away_forward ();
		Invoke ("look_target", 10.0f);
		Invoke ("bomb_step1",27.0f);
		Invoke ("bomb_step2",38.0f);

	}

	void look_target(){
		if (theClosestPlayer != null) {
			Vector3 standPosition = new Vector3 (theClosestPlayer.transform.position.x, transform.position.y, theClosestPlayer.transform.position.z);
			transform.LookAt (standPosition);
		}

		fireStart = true ;
	}

	void bomb_step1(){
		fireStart = false ;
	}

	void bomb_step2(){
		flyStep = 0;
	}

	void throw_bomb () {
		if (Event_clock_with_time._1s_ad) {
			TNManager.Create(bomb, fireP.position, fireP.rotation,true);
		}
	}

	/// <summary>
	/// Writes the shortest distance into closestDistance as a side effect; returns null for an
	/// empty list or as soon as any slot is null.
	/// </summary>
	GameObject find_the_closest_player () {
		
		GameObject[] all_player = Event_clock_with_time.players_list;
		
		if(all_player.Length == 0) {
			return null;
		}
		
		int all_player_closest_index = 0;

		if (all_player [0] != null) {
			closestDistance = Vector3.Distance (transform.position, all_player [0].transform.position);
		}

		
		for (int i = 0; i < all_player.Length; i ++ ) {
			if (all_player[i] == null){
				return null ;
			}
			
			float distanceTem = Vector3.Distance(transform.position, all_player[i].transform.position);
			
			if(distanceTem < closestDistance) {
				closestDistance = distanceTem;
				all_player_closest_index = i ;
			}
		}
		
		return all_player[all_player_closest_index];
	}

}
