/*
 * Turret that waits for the nearest player to come within 113 units. It then turns toward them on
 * the horizontal plane and, on the host, fires bullets whose type depends on sameBullet and on
 * range. Update refreshes the target and a timing value from Event_clock_with_time, and auto_fire
 * spawns networked bullets.
 */
using System;
using UnityEngine;

using TNet;
public class ai_shou_lei_pao_thinking : TNBehaviour {

	GameObject bullet_to_used ;
	public GameObject littleBullet ;
	public GameObject littleBullet_b ;
	public GameObject littleBullet_c ;
	public bool sameBullet = false ;

	private int firstOrSecondOrThree = 1 ;
	
	int sceneSlect = -1; 

	bool once = true ;

	GameObject theClosestPlayer ;
	
	float closestDistance;

	Transform shot ;

	void Awake () {
		shot = transform.FindChild ("for_shoot");

		// Chosen locally with Range(0,9), giving 0–8 and enabling Update. The value is not sent to
		// other peers.
		sceneSlect = UnityEngine.Random.Range(0,9);

		set_this_level ();
	}
	
	void Update () {
		if (sceneSlect != -1) {
			
			if (once) {
				theClosestPlayer = find_the_closest_player ();
				
				once = false;
			}
			
			if (Event_clock_with_time._1s_ad) {
				
				firstOrSecondOrThree = Event_clock_with_time.easy_to_modify_time(sceneSlect);
				
				// True only on multiples of 5, so the target is re-picked on those stamps.
				if (Event_clock_with_time.i_stamp == 5 * (Event_clock_with_time.i_stamp / 5)) {
					
					theClosestPlayer = find_the_closest_player ();
				}
				
				if (theClosestPlayer != null) {
					closestDistance = Vector3.Distance (transform.position, theClosestPlayer.transform.position);
				}
			}
			
			
			if (theClosestPlayer != null && closestDistance < 113.0f) {
				
				// Turning only every 8th frame keeps the per-frame cost low; the LookAt keeps the
				// turret's own height, so it turns on the horizontal plane only.
				if (theClosestPlayer != null && 0 == Time.frameCount % 8) {
					transform.LookAt(new Vector3(theClosestPlayer.transform.position.x, transform.position.y, theClosestPlayer.transform.position.z));
				}
				
				auto_fire ();
			}
		}
	}
	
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
	
	void auto_fire () {
		
		// Fires when the value from easy_to_modify_time is a multiple of 5. Under 50 units it uses
		// littleBullet and farther away littleBullet_b, unless sameBullet forces littleBullet_c.
		if(firstOrSecondOrThree % 5 == 0 && Event_clock_with_time._1s_ad && TNManager.isHosting){

			if(sameBullet){
				bullet_to_used = littleBullet_c ;
			}else{
				if(closestDistance < 50){
					bullet_to_used = littleBullet;
				}else{
					bullet_to_used = littleBullet_b;
				}
			}

			Vector3 u = new Vector3(theClosestPlayer.transform.position.x - shot.position.x,0,theClosestPlayer.transform.position.z - shot.position.z);
			shot.rotation = Quaternion.LookRotation(u);
			TNManager.Create(bullet_to_used, shot.position, shot.rotation,true);
		}
	}

	/// <summary>
	/// Sets the starting bullet only; auto_fire chooses again before each shot.
	/// </summary>
	void set_this_level () {

		if (sameBullet) {
			bullet_to_used = littleBullet_c ;
		}else{
			bullet_to_used = littleBullet;
		}
	}


}
