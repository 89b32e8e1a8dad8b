/*
 * Drives a chasing enemy. On the hosting machine it picks the nearest entry of the shared player
 * list, and once a forward raycast sees a player within range it tells every machine to start the
 * attack. The host picks the target again every fifth tick of the shared one-second clock and
 * tests line of sight on even ticks. The RFC gives every machine the same target by network id and
 * starts the run animation and sound, and the host schedules a timed destroy. From then on each
 * machine moves the body toward its target every frame. On the host, touching a player damages
 * players nearby and removes the object.
 */
using UnityEngine;
using TNet;

public class ai_zombie1_thinking : TNBehaviour {
	public GameObject zombie_Witch_HP_destroyed;
	public int enemy_number;
	public int enemy_speed = 16;
	/// <summary>
	/// Distance to the current target, also written by find_the_closest_player; it starts at 1000
	/// so the attack check fails until a real distance is known.
	/// </summary>
	private float DistanceBetternHandAndME = 1000;
	private GameObject closest_player;
	private int local_defend_enermy_number;
	private GameObject[] all_exsiting_players;
	
	// raycast check the players is infront of the host//
	private Vector3 fwd;
	private Vector3 local_raycast_start_location;
	
	//
	private bool local_closest_player_discover = true;
	public bool moving = true;
	/// <summary>
	/// Once set, on the host here or on any machine through the RFC, Update does no more searching
	/// or raycasting and only chases.
	/// </summary>
	private bool begain_attack;
	
	// Update is called once per frame

	void Update ()
	{
		// Only the host picks targets and decides when to attack; clients wait for the
		// zombie_begain_attack RFC.
		if(TNManager.isHosting && !begain_attack)
		{
		
		// find the closest player on the first frame //
		if(local_closest_player_discover)
		{
		closest_player = find_the_closest_player();
		local_closest_player_discover = false;
		}
		
		// check the step counter for sync players //
		if(Event_clock_with_time._1s_ad)
		{
			// With % 5 the target is picked again on ticks 5, 10, 15 and so on.
			if(Event_clock_with_time.i_stamp % 5 == 0)
			{
			closest_player = find_the_closest_player();
			}
			if(closest_player != null)
			{
			DistanceBetternHandAndME = Vector3.Distance(transform.position , closest_player.transform.position);
			}
		}
		// detect the whether or not already on the CCU Data synchronization range //
		if(closest_player != null && DistanceBetternHandAndME < 306 && !begain_attack && Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 2 == 0)
		{
			local_defend_enermy_number = check_raycast_is_hit_what_type();
			if(local_defend_enermy_number == 1)
			{
				// The target's uid is sent as an int so every machine can look up the same player
				// object.
				tno.Send("zombie_begain_attack",Target.All,(int)closest_player.GetComponent<TNObject>().uid);
				// Set at once on the host so it stops searching before its own RFC arrives.
				begain_attack = true;
			}
		}
		}
		
		// keep chasing the target //
		if(begain_attack)
		{
			enermy_move();
		}
		
	}
	
	
	//===============//
	// local method  //
	//===============//
	void zombie_begain_attack_net(int net_target_id)
	{
		// Clients never searched, so they resolve the target from the uid; the host keeps its own
		// target and schedules destruction in 27 seconds.
		if(!TNManager.isHosting){
		closest_player = TNObject.Find((uint)net_target_id).gameObject;
		}else{
			Invoke("net_invoke_destroy",27);
		}
		transform.GetComponent<zombie_animation_control>().play_animation("Run_1");
		transform.GetComponent<Y_auto_sync>().enabled = true;
		if(!SET_arg.misson_3_F)
		{
		transform.GetComponent<AudioSource>().Play();
		}
		moving = true;
		begain_attack = true;
	}
	
	void net_destroy()
	{
		TNManager.Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Damage is applied only on the host, and only for objects tagged Player.
		if(TNManager.isHosting && collision.gameObject.CompareTag("Player"))
		{
			fire_now();
		}
	}
	
	// fire //
	public void fire_now()
	{
		TNManager.Create(zombie_Witch_HP_destroyed, transform.position, transform.rotation, true);
  
		// final calculate //
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 13.43f, 1 << LayerMask.NameToLayer("Players"));
		int i = 0;
		while (i < hitColliders.Length) {
			if(hitColliders[i] == null)
			{
				// A null entry ends the method here, before the object is destroyed.
				return;
			}
			hitColliders[i].gameObject.GetComponent<main_HP_manager>().HP_change(-20,-1);
			i++;
		}
		
		TNManager.Destroy(gameObject);
		
	}
	
	
	void enermy_turn_around()
	{
			// The height difference is zeroed so the body only turns around the vertical axis, and
			// the Lerp eases it by deltaTime times 5 each frame.
			Vector3 targetDir = new Vector3(closest_player.transform.position.x - transform.position.x,0, closest_player.transform.position.z - transform.position.z);
    		Quaternion targetRotation = Quaternion.LookRotation(targetDir);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime* 5.0f);
	}
	
	
	// host functions //

	
	// method //
	GameObject find_the_closest_player(){
	if(!TNManager.isHosting)
	{
	// Clients always get null, so only the host holds a found target.
	return null;
	}	
	//
	all_exsiting_players = Event_clock_with_time.players_list;
	// An empty list, a null first entry or any null entry gives null, and the caller has no target
	// until the next search.
	if(all_exsiting_players.Length == 0)
	{
		return null;
	}
	int closestIndex = 0;
	
	//
	if(all_exsiting_players[0] == null)
	{
	return null;
	}
	// Seeded with the first player's distance so a strict less-than keeps the earlier index on
	// ties; for distances 40, 25, 25 it picks index 1 with 25 stored.
	DistanceBetternHandAndME = Vector3.Distance(transform.position , all_exsiting_players[0].transform.position);
	int i = 0;
	while(i < all_exsiting_players.Length)
	{
		if(all_exsiting_players[i] == null)
		{
		return null;
		}
		float tmp = Vector3.Distance(transform.position,all_exsiting_players[i].transform.position);
		if(tmp < DistanceBetternHandAndME)
		{
			DistanceBetternHandAndME = tmp;
			closestIndex = i;
		}
		i++;
	}
		
return all_exsiting_players[closestIndex];
	}
	
	
	
	// ==  enermy_move == //
	void enermy_move(){	
		if(moving && closest_player != null)
		{
			transform.LookAt(closest_player.transform);
			// The body faces the target first, so moving along local forward at speed 16 covers 16
			// units per second straight at it.
			transform.Translate(Vector3.forward * Time.deltaTime * enemy_speed);
		}
	}
	
	// raycast_defend //
	int check_raycast_is_hit_what_type()
	{
	if(closest_player != null)
	{
		// The whole body turns toward the target so the ray points at it.
		transform.LookAt(closest_player.transform);
	}
	fwd = transform.TransformDirection(Vector3.forward);
	local_raycast_start_location = new Vector3(transform.position.x, transform.position.y+0.5f, transform.position.z);
	
	RaycastHit hit;
		if (Physics.Raycast(local_raycast_start_location , fwd, out hit, 150))
    {
			if((hit.collider.gameObject.layer) == LayerMask.NameToLayer("Players"))
			{
				return 1;
			}else if((hit.collider.gameObject.layer) == LayerMask.NameToLayer("Enemy_AI"))
			{
			return 2;
			}else if(hit.collider != null)
			{
				return -1 * (int)(Vector3.Distance(hit.collider.transform.position , transform.position));
			}else
			{
				return 0;
			}
	}else
	{
	return 0;
	}
	}
	
	
	// net method
	[RFC]
	void zombie_begain_attack(int net_target_id)
	{
		zombie_begain_attack_net(net_target_id);
	}
		
	void net_invoke_destroy()
	{
		net_destroy();
	}
	
	
}
