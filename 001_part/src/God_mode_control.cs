/*
 * Watches the House_HP on the same object. Once game_HP falls to 20 or below while
 * SET_arg.json_can_god_mode is set, the host tells every client to set each player's life to 8 and
 * refresh the local player's life; the host then destroys this networked object.
 */
using UnityEngine;

public class God_mode_control : TNBehaviour
{
	
	
	/// <私有变量>
	
	House_HP hp_script_to_read;
	
	bool json_if_song_house_complate = true;
	
	/// </私有变量>

	void Start()
	{
		hp_script_to_read = GetComponent<House_HP>();
	}

	void Update()
	{
		if(hp_script_to_read.game_HP<=20 && json_if_song_house_complate && TNManager.isHosting && SET_arg.json_can_god_mode)
		{
			tno.Send("Open_God_Mode",TNet.Target.All);
			json_if_song_house_complate = false;
		}

	}
	
	
	[TNet.RFC]
	void Open_God_Mode()
	{
		// Every player's main_hp1 is set to 8. A null entry is skipped.
		GameObject [] tempgo = Event_clock_with_time.players_list;
		for(int i = 0 ; i < tempgo.Length ; i ++)
		{
			if(tempgo[i] == null)
			{
				continue;
			}
			tempgo[i].GetComponent<main_HP_manager>().life = 8; 
			//设定自己加满
			Player_control.local_player.gameObject.GetComponent<main_HP_manager>().refresh_player_life(); 
		}
		if(TNManager.isHosting)TNManager.Destroy(this.gameObject);		
	}
	
}
