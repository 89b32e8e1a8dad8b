/*
 * Reveals enemy groups in stages as the player nearest this object comes near three trigger
 * points. The host picks that player again every fourth clock tick and each frame measures its
 * distance to the team 2, 3 and 4 locations. The first time each distance drops below 55, an RFC
 * activates the next team on every machine, and teams 3 and 4 remove teams 1 and 2. Five seconds
 * after the team 4 message, the controller destroys itself.
 */
using UnityEngine;
using TNet;

public class enemy_team_control : TNBehaviour {
	
	public GameObject team1;
	public GameObject team2;
	public GameObject team3;
	public GameObject team4;
	public Transform team2_teleport_location;
	public Transform team3_teleport_location;
	public Transform team4_teleport_location;
	
	private GameObject target;
	private float distance_to_target_1 = 10000;
	private float distance_to_target_2 = 10000;
	private float distance_to_target_3 = 10000;
	/// <summary>
	/// One-shot flags so each reveal is sent once.
	/// </summary>
	private bool begine_scan = true;
	private bool begain_scan2 = true;
	private bool begain_scan3 = true;
	
	
	// Update is called once per frame
	void Update ()
	{
		if(!TNManager.isHosting)
		{
		return;
		}
		if(Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 4 == 0)
		{
			target = find_the_closest_player();
		}
		if(target != null)
		{
			distance_to_target_1 = Vector3.Distance(team2_teleport_location.position,target.transform.position);
			distance_to_target_2 = Vector3.Distance(team3_teleport_location.position,target.transform.position);
			distance_to_target_3 = Vector3.Distance(team4_teleport_location.position,target.transform.position);
			if(begine_scan&&distance_to_target_1<55)
			{
				tno.Send("show_team2_enemy",Target.All);
				begine_scan = false;
			}
			if(begain_scan2&&distance_to_target_2<55)
			{
				tno.Send("show_team3_enemy",Target.All);
				begain_scan2 = false;
			}
			if(begain_scan3&&distance_to_target_3<55)
			{
				tno.Send("show_team4_enemy",Target.All);
				begain_scan3 = false;
				// The controller outlives the last reveal by five seconds, then removes itself on
				// the network.
				Invoke("destroy_me",5);
			}
		}
	}
	
	// team2 show //
	[RFC]
	void show_team2_enemy(){
		team2.SetActive(true);
	}
	
	
	// team3 show //
	[RFC]
	void show_team3_enemy(){
		if(team1 != null)
		{
		Destroy(team1);
		}
		team3.SetActive(true);
	}
	
	
	// team4 show //
	[RFC]
	void show_team4_enemy(){
		if(team2 != null)
		{
		Destroy(team2);
		}
		team4.SetActive(true);
	}
	
	
	// destroy me //
	void destroy_me(){
		TNManager.Destroy(gameObject);
	}
	
	GameObject find_the_closest_player(){
	GameObject[] all_exsiting_players = Event_clock_with_time.players_list;
	if(all_exsiting_players.Length == 0)
	{
		return null;
	}
	int closestIndex = 0;
	// Null slots (a player who left) are skipped.
	float closestDistance = Mathf.Infinity;
	int i = 0;
	while(i < all_exsiting_players.Length)
	{
		if(all_exsiting_players[i] != null)
		{
		float tmp = Vector3.Distance(transform.position,all_exsiting_players[i].transform.position);
		if(tmp < closestDistance)
		{
			closestDistance = tmp;
			closestIndex = i;
		}
		}
		i++;
	}
		
return all_exsiting_players[closestIndex];
}
}
