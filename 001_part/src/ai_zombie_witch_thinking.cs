/*
 * Controls a witch enemy that lies still until a player is close and visible, then stands up and
 * chases. On the host, Start sets its health from the player count after seven seconds. While the
 * witch is idle, Update picks the closest player again on even clock ticks and casts a ray toward
 * it from a separate transform. Within 28 units with a player hit, it broadcasts the stand-up RFC,
 * then the run RFC with the target uid 2.5 seconds later. The run RFC sets the target and movement
 * on every machine, and the host also starts the run once the witch loses health. On the host,
 * touching a player damages players nearby and removes the object.
 */
using UnityEngine;
using TNet;

public class ai_zombie_witch_thinking : TNBehaviour {
	public GameObject dog_boom_fireEffects;
	public GameObject zombie_roar;
	public AudioSource witch_roar;
	AudioSource local_witch_roar;
	/// <summary>
	/// The health received through net_reset_witchHP; game_HP falling below it starts the run. It
	/// stays 0 until that RFC arrives.
	/// </summary>
	private int central_hub_number;
	private House_HP local_House_HP;
	public int enemy_speed = 16;
	/// <summary>
	/// A visible player nearer than this makes the witch stand up.
	/// </summary>
	private float switch_to_the_closest_player_switch = 28;
	private float DistanceBetternHandAndME = 1000;
	private GameObject closest_player;
	private int local_defend_enermy_number;
	/// <summary>
	/// Target uid for witch_begin_run; 0 means none was chosen, and sync_ai_move_with_host then
	/// sends nothing.
	/// </summary>
	private int local_witch_global_x;
	// raycast location define//
	public Transform raycast_location_gameobject;
	//////////////////////////
	private int local_begin_move_or_not = 1;
	private bool waiting_boss_stand_up = true;
	private bool local_closest_player_discover = true;
	private bool just_give_me_defend_power = true;
	/// <summary>
	/// One-shot flag so the long destroy timer is scheduled once.
	/// </summary>
	private bool just_destroyed_it_now = true;
	//
	public bool ready_to_kill = true;
	private bool moving = false;
	/// <summary>
	/// The run animation and roar start only on the first moving frame.
	/// </summary>
	private bool local_only_fire_once = true;
	
	
	void Start()
	{
		local_House_HP = transform.GetComponent<House_HP>();
		if(TNManager.isHosting)
		{
			// Only the host computes health, seven seconds after Start, and every machine receives
			// it through the RFC.
			Invoke("witch_hp_reset_according_players",7);
		}
		// init the sound//
		local_witch_roar = transform.GetComponent<AudioSource>();
		if(!SET_arg.misson_3_F)
		{
		local_witch_roar.Play();
		}
	}
	// Update is called once per frame

	void Update ()
	{
		if(TNManager.isHosting)
		{
		
		//  will ask who is the closest user on the first frame //
		if(local_closest_player_discover)
		{
		closest_player = find_the_closest_player();
		local_closest_player_discover = false;
		}
		
		// check the step counter for sync players //
		if(Event_clock_with_time._1s_ad)
		{
			local_begin_move_or_not = Event_clock_with_time.i_stamp;
			// because this target is stay there, so i do not need to locote it so frequently //
			if(moving == false && local_begin_move_or_not % 2 == 0)
			{
			closest_player = find_the_closest_player();
			}
		}
		// detect the whether or not already on the CCU Data synchronization range //
		if(closest_player != null && DistanceBetternHandAndME < 170)
		{
			DistanceBetternHandAndME = Vector3.Distance(transform.position , closest_player.transform.position);
		
		// zombie witch detect the player is closing before it begin running//
		
			if(moving == false && waiting_boss_stand_up)
			{
			// The raycast result is kept between ticks, so the distance test below can pass on any
			// frame after a player was seen.
			if(Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 2 == 0)
			{	
			local_defend_enermy_number = check_raycast_is_hit_what_type();
			}
			if(DistanceBetternHandAndME < switch_to_the_closest_player_switch && local_defend_enermy_number == 1)
			{
				// Stand-up goes to every machine now, and the run follows 2.5 seconds later
				// through witch_begain_running_by_net. Clearing waiting_boss_stand_up stops a
				// repeat.
				tno.Send("witch_stand_up",Target.All);
				local_witch_global_x = (int)closest_player.GetComponent<TNObject>().uid;
				Invoke("witch_begain_running_by_net",2.5f);
				waiting_boss_stand_up = false;
			}
			}
		// when it is close, and it is hitting the ground, enemy will destroy it self //
		if(just_destroyed_it_now&&DistanceBetternHandAndME < 110)
		{
			// Within 110 units a destroy is scheduled 220 seconds later, once only.
			Invoke("net_invoke_destroy",220);
			just_destroyed_it_now = false;
		}
		}
		}
		
		// keep chasing the target //
		if(moving)
		{
			if(local_only_fire_once)
			{
				// The run animation is skipped when health is already 0 or less.
				if(transform.GetComponent<House_HP>().game_HP > 0)
				{
					transform.GetComponent<zombie_animation_control>().play_animation("Run_2");
				}
				if(!SET_arg.misson_3_F)
				{
				Instantiate(zombie_roar, transform.position, transform.rotation);
				}
					local_only_fire_once = false;
			}
					enermy_move();
		}

		// if boss has been killed, and the host is calling the spawn. it need to init the location again//
		if(just_give_me_defend_power && local_House_HP.game_HP < central_hub_number && TNManager.isHosting && closest_player != null)
		{
			// With no closest player found yet, the run waits for the next search.
			local_witch_global_x = (int)closest_player.GetComponent<TNObject>().uid;
		sync_ai_move_with_host();
			just_give_me_defend_power = false;
		}
		
	}
	
	
	//===============//
	// local method  //
	//===============//
	private void sync_ai_move_with_host(){
	// A uid of 0 means no target was chosen, so no run message is sent.
	if(local_witch_global_x != 0)
	{
	tno.Send("witch_begin_run",Target.All,local_witch_global_x);
	}
	}
	
	void witch_begain_running_net(int net_target_id)
	{
		if(!TNManager.isHosting){
		// Clients resolve the target from the uid; the host keeps its own and schedules
		// destruction in 17 seconds.
		closest_player = TNObject.Find((uint)net_target_id).gameObject;
		}else{
			Invoke("net_invoke_destroy",17);
		}
		ready_to_kill = true;
		moving = true;
		local_witch_roar.Stop();
	}
	
	void net_destroy()
	{
		// Only the host destroys the network object; elsewhere nothing happens.
		if(TNManager.isHosting)
		{
		TNManager.Destroy(gameObject);
		}
	}
	void stand_up_from_lying()
	{
		// The roar started in Start stops, and the separate witch_roar source plays instead unless
		// SET_arg.misson_3_F is set.
		local_witch_roar.Stop();
		if(!SET_arg.misson_3_F)
		{
		witch_roar.Play();
		}
		transform.GetComponent<zombie_animation_control>().play_animation("Stand_up_from_crawling_or_ff");
	}
	
	GameObject find_the_closest_player(){
	// Same search as the other enemy: clients, an empty list or any null entry give null, and ties
	// keep the earlier player.
	if(!TNManager.isHosting)
	{
	return null;
	}	
	//
	GameObject[] all_exsiting_players = Event_clock_with_time.players_list;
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
	DistanceBetternHandAndME = Vector3.Distance(transform.position , all_exsiting_players[0].transform.position);
	int i = 0;float tmp;
	while(i < all_exsiting_players.Length)
	{
		if(all_exsiting_players[i] == null)
		{
		return null;
		}
		 tmp = Vector3.Distance(transform.position,all_exsiting_players[i].transform.position);
		if(tmp < DistanceBetternHandAndME)
		{
			DistanceBetternHandAndME = tmp;
			closestIndex = i;
		}
		i++;
	}
		
return all_exsiting_players[closestIndex];
	}
	void enermy_turn_around()
	{
			Vector3 targetDir = new Vector3(closest_player.transform.position.x - transform.position.x,0, closest_player.transform.position.z - transform.position.z);
    		Quaternion targetRotation = Quaternion.LookRotation(targetDir);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime* 5.0f);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(TNManager.isHosting && collision.gameObject.CompareTag("Player"))
		{
			fire_now();
		}
	}
	
	
	// host functions //
	
	// ==  enermy_move == //
	void enermy_move(){	
		// ready_to_kill starts true and is set again by the run RFC, so moving alone gates the
		// chase.
		if(ready_to_kill && closest_player != null)
		{
		transform.LookAt(closest_player.transform);
		transform.Translate(Vector3.forward * Time.deltaTime * enemy_speed);
		}
	}
	
	
	
	// == fire == //
	public void fire_now()
	{
		TNManager.Create(dog_boom_fireEffects, transform.position, transform.rotation, true);
  
		// final calculate //
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 13.43f, 1 << LayerMask.NameToLayer("Players"));
		int i = 0;
		while (i < hitColliders.Length) {
			if(hitColliders[i] == null)
			{
				return;
			}
			hitColliders[i].gameObject.GetComponent<main_HP_manager>().HP_change(-60,-1);
			i++;
		}
		
		TNManager.Destroy(gameObject);
		
	}
	
	// raycast_defend //
	int check_raycast_is_hit_what_type()
	{
	if(closest_player != null)
	{
		// Only the aiming transform turns, so the lying body keeps its rotation while it looks.
		raycast_location_gameobject.LookAt(closest_player.transform);
	}
	Vector3 fwd = raycast_location_gameobject.TransformDirection(Vector3.forward);
	Vector3 local_raycast_start_location = new Vector3(raycast_location_gameobject.position.x, raycast_location_gameobject.transform.position.y+0.5f, raycast_location_gameobject.position.z);
	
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
				// The distance is measured from the body, not from the ray start.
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
	// sync // reset_enemy_hp_with_player //
	
	
	void reset_witchHP(){
		
	// A base of 75 gives a step of 15 and any other base gives 10. With one or two players one
	// step is added, with three two steps, and otherwise nothing; base 75 with three players gives
	// 105.
	int wallSetup= local_House_HP.game_HP;
	int oldHPresult = 0;
	 if(wallSetup == 75)
	 {
	 	oldHPresult = 15;
	 }else
	 {
	 	oldHPresult = 10;
	 }
		switch(TNManager.players.Count)
		{
			case 0:break;
			case 1:wallSetup = wallSetup + 1*oldHPresult;break;
			case 2:wallSetup = wallSetup + 1*oldHPresult;break;
			case 3:wallSetup = wallSetup + 2*oldHPresult;break;
			default:
				break;
		}
		// AllSaved also delivers the value to machines that join later.
		tno.Send("net_reset_witchHP",Target.AllSaved,(int)wallSetup);
	}
	
	void witch_hp_reset_according_players(){
		reset_witchHP();
	}
	
	[RFC]
	void net_reset_witchHP(int hp){
	// Sets both current health and the reference that Update compares against to detect damage.
	local_House_HP.game_HP = hp;
	central_hub_number = hp;
	}
	
	void witch_begain_running_by_net()
	{
		sync_ai_move_with_host();
	}
	
	[RFC]
	void witch_begin_run(int net_target_id)
	{
		witch_begain_running_net(net_target_id);
	}
		
	void net_invoke_destroy()
	{
		net_destroy();
	}
	[RFC]
	void witch_stand_up()
	{
	stand_up_from_lying();
	}
	
	
}
