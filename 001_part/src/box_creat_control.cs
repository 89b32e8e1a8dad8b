/*
 * Spawns supply boxes from the hosting client of a TNet match. Update acts only while hosting, on
 * ticks where Event_clock_with_time._1s_ad is set and i_stamp is a multiple of 3, and at most once
 * per 170-second cooldown. creat_box picks a spawn point and gets the nearest player distance from
 * find_the_closest_player through the shared distance_from_me1 field. If no player is within 14.53
 * units, it creates a random box for all clients and sends tell_box_message so each client shows a
 * toast.
 */
using UnityEngine;
using TNet;

public class box_creat_control : TNBehaviour {

	public bool yessavcu_skill=false;

	public GameObject coin_box;
	
	public GameObject fire_box;

	public GameObject heart_box;

	private Transform point_to_creat;

	private int creat_retry_count=0;

	private float my_time;

	private GameObject temp;

	private GameObject[] all_players;

	public Transform[] spawn_transform=new Transform[7];

	/// <summary>
	/// Written by find_the_closest_player and read by creat_box. It starts at 100, so a first check
	/// with no players still counts as clear.
	/// </summary>
	private float distance_from_me1=100.0f;

	/// <summary>
	/// Holds the previous roll, so that two rolls of 25 or more cannot stand in a row.
	/// </summary>
	private int reset_to_1=1;

	private int go_to_box_int;

	private System.Random rondom=new System.Random();

	private void creat_box(){
		// Random mode picks one of the seven spawn_transform entries (Next(0,7) gives 0–6);
		// otherwise the box appears at this object.
		if(yessavcu_skill){
			go_to_box_int=rondom.Next(0,7);
			point_to_creat=spawn_transform[go_to_box_int];
		}
		else{
			point_to_creat=transform;
		}

		// The return value is unused; only the update to distance_from_me1 matters.
		find_the_closest_player(point_to_creat);

		if(distance_from_me1>14.53f){
			// The roll is 1–31. Without have_ads_come, 1–28 gives a coin box, 29–30 a fire box and
			// 31 a heart box. With it, 1–25 gives fire and 26–31 gives heart. If the previous roll
			// and this one are both 25 or more, this one becomes 1: a 27 followed by a 30 yields a
			// coin box, or a fire box with ads.
			go_to_box_int=rondom.Next(1,32);
			if(reset_to_1>=25 && go_to_box_int>=25)go_to_box_int=1;
			reset_to_1=go_to_box_int;
			if(!SET_arg.have_ads_come){
				if(go_to_box_int<29)TNManager.Create(coin_box,point_to_creat.position,transform.rotation, true); 
				else if(go_to_box_int<31)TNManager.Create(fire_box,point_to_creat.position,transform.rotation, true); 
				else TNManager.Create(heart_box,point_to_creat.position,transform.rotation, true); 
			}
			else{
				if(go_to_box_int<26)TNManager.Create(fire_box,point_to_creat.position,transform.rotation, true); 
				else TNManager.Create(heart_box,point_to_creat.position,transform.rotation, true); 
				
				
			}
			tno.Send("tell_box_message", Target.All); 
			creat_retry_count=0; 
		}
		else if(yessavcu_skill){
			if(creat_retry_count<=5){
				creat_retry_count+=1;
				creat_box();
			}
			else{
				creat_retry_count=0;
			}
		}

	}
	//判断最近的单位
	private GameObject find_the_closest_player(Transform point_for_spawn){
		// On an empty list, distance_from_me1 keeps its last value. A null entry ends the search
		// with the minimum over the entries before it, or Infinity if the null entry is first.
		all_players=Event_clock_with_time.players_list;
		if(all_players.Length==0){return null;}
		int closest_index=0;
		distance_from_me1=Mathf.Infinity;
		for(int i=0;i<all_players.Length;i++){
			if(all_players[i]==null)return null;
			float distance=Vector3.Distance(point_for_spawn.position,all_players[i].transform.position);
			if(distance<distance_from_me1){
				distance_from_me1=distance;
				closest_index=i;
			}
		}
		return all_players[closest_index];
	}

	private float cooldown = 170.0f;
	void Start(){

		my_time=Time.time;
	}

	void Update () {

		if(Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp%3==0&&TNManager.isHosting)
		if(Time.time-my_time>cooldown){
			// my_time is moved 0.2 s ahead, so the next spawn waits just over 170 s.
			my_time=Time.time+0.2f;
			creat_box();
		}
	}
	

	//调用rfc函数
	[RFC]void tell_box_message(){
		// Runs on every client and shows the arrival toast through the local player's
		// main_HP_manager.
		Player_control.local_player.transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("补给箱已送达！");
	}

}
