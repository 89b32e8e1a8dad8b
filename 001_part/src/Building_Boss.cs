/*
 * Runs a networked boss fight: each tick it tracks the farthest Player tank, blinks a marker
 * within 200 units, and once every tank is within 24 units the host tells all clients to spawn the
 * real boss. Load_Boss_level scales the boss HP, shows its bar and, on the host, starts the tank
 * factories. The host counts kills per player id in rankings. When real_boss is gone, it sends
 * all_invincible and then the ranking string that drives the pass page and the next level. A
 * separate poll ends the game when no Player objects remain for several seconds.
 */
using UnityEngine;
using TNet;

public class Building_Boss : TNBehaviour {
	public bool isArchitecture;//建筑物还是攻击性的boss
	public GameObject boss;
	public GameObject ExplodedBoss;
	public GameObject before_boss;

	private GameObject[] myPlayers;
	private float dis;
	private GameObject cPlayer;
	private Screen_Message_Manger mm;
	private Vector3 myPosition;
	public GameObject boss_notice;
	public GameObject real_boss;
	public GameObject tankGame_Over;
	public GameObject countOfBoss_tank;
	/// <summary>
	/// Only the host fills this, 11 s after Awake: row 0 is the host's own id and each later row is
	/// a player from TNManager.players, with column 0 the id and column 1 the kill count.
	/// </summary>
	public int[,] rankings;
	public GameObject ranking_plane;
	public GameObject ranking_item;
	private GameObject KilledNum;
	public AudioClip boss_show_bgm;
	public AudioClip boss_destroyed_bgm;
	public AudioClip pass_quest;
	public AudioClip game_over;
	private AudioSource bs;
	public GameObject Bar_bg;
	public GameObject red_flag;
	public GameObject blue_flag;
	public Transform tankGameOverPanel;
	public Transform TankFactoryThink1;
	public Transform TankFactoryThink2;
	public Transform hp_bar_boss;
	private int maxboss_hp=0;
	private UISlider bar_slider;
	public GameObject boss_rad_1;
	public GameObject boss_rad_2;
	public GameObject boss_rad_3;
	/// <summary>
	/// Starts at 1000 so no range check fires before a real distance has been measured.
	/// </summary>
	private float playerDis=1000f;
	private bool flag1=true;
	private bool flag2=true;
	private bool flag3=true;
	private bool flag5=true;
	private bool flag4=true;
	/// <summary>
	/// Seconds the host waits after the boss appears before giving the factories their spawn
	/// delays.
	/// </summary>
	public float waitTimeToCreat=20f;




	void Awake()
	{
		mm=GameObject.Find("/UI Root/Panel_normal_control/Label_Message").GetComponent<Screen_Message_Manger>();
		myPosition=this.transform.position;
		before_boss.SetActive(false);//void
		if(TNManager.isHosting)//boss1
		{
			// The table is sized from TNManager.players at the moment it runs, so a player who
			// joins later gets no row and their kills are not counted.
			Invoke("set_empty_ranking_list",11f);//void
			Invoke("many_players_add_enemy_box",10f);//void
		}
		bs=GameObject.Find("/NET_Manager/Music_Manger").GetComponent<AudioSource>();
		// Cached for refesh_boss_hp_bar, which may be called every time the boss takes damage.
		bar_slider=hp_bar_boss.FindChild("Bar").GetComponent<UISlider>();
	}
	
	void Update()
	{
		// The work runs only on frames where the shared clock raises its one-second flag, and most
		// of it only on even stamps.
		if(Event_clock_with_time._1s_ad)//boss1
		{
			if(Event_clock_with_time.i_stamp%2==0)
				myPlayers = GameObject.FindGameObjectsWithTag("Player");
			if(Event_clock_with_time.i_stamp%2==0)
			{
				// Uses the farthest tank, so the 24-unit trigger below fires only when every tank
				// found is that close. If the list is empty, playerDis keeps its last value.
				cPlayer=find_farmost_player();//GameObject
				if(cPlayer!=null)
					playerDis=Vector3.Distance(myPosition, cPlayer.transform.position);
			}
			if(playerDis<200f)
			{
				flicker_the_sigle();//void
				if(playerDis<24f&&flag2&&TNManager.isHosting)
				{
					// flag2 makes the host broadcast the boss load only once.
					tno.Send("Load_Boss_level",TNet.Target.All);  //boss1
					flag2=false;
				}
			}
			
			if((TNManager.isHosting)&&Event_clock_with_time.i_stamp%2==0)//boss1
			{
				check_boss_dead();//void
			}
			
			if(Event_clock_with_time.i_stamp%2==0)
			{
				// Runs on every client, not just the host, so each one can show its own game-over
				// panel.
				check_is_players_game_over1();//void
			}
		}
	}
	
	private void flicker_the_sigle()
	{
		if(flag1)
		{
			// Toggling on each call makes the marker blink at the tick rate until Load_Boss_level
			// clears flag1.
			before_boss.SetActive(!before_boss.activeInHierarchy);
		}
		else
		{
			before_boss.SetActive(false);
		}
		// flag3 limits the host's ring-entry toast to one broadcast.
		if(flag3&&TNManager.isHosting)//boss1
		{
			tno.Send("Toast_Msg1", TNet.Target.All);
			flag3=false;
		}
	}
	 
	private GameObject find_farmost_player()
	{
		// Ties keep the earlier index because only a strictly greater distance replaces dis. For
		// example, distances 10, 30, 30 return index 1.
		if(myPlayers.Length==0)
			return null;
		int theIndex=0;
		if(myPlayers[0]!=null)
		{
			dis=Vector3.Distance(myPosition, myPlayers[0].transform.position);
		}
		
		float otherDis;
		for(int ix = 0; ix<myPlayers.Length; ix++)
		{
			if(myPlayers[ix]!=null)
			{
				otherDis=Vector3.Distance(myPosition, myPlayers[ix].transform.position);
				if(otherDis>dis)
				{
					dis=otherDis;
					theIndex=ix;
				}
			}
		}
		return myPlayers[theIndex];
	}
	 
	[RFC]
	private void Load_Boss_level()
	{
		// The music swap is skipped when misson_2_F is set. Otherwise boss_show_bgm is loaded now
		// and started by play_boss_music 1.38 s later.
		if(!SET_arg.misson_2_F)
		{
			GetComponent<AudioSource>().Play();
			bs.Stop();
			bs.clip=boss_show_bgm;                   //boss1
			Invoke("play_boss_music", 1.38f);//void
		}
		Player_control.local_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("BOSS来袭！");   //boss1
		if(isArchitecture==false)
		{
			Player_control.local_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炸毁中央建筑物，以获得胜利！");   //boss1
		}
		
		// Clearing flag1 keeps the approach marker hidden from now on.
		flag1=false;
		
		if(boss_notice!=null)
			Destroy(boss_notice);
		if(blue_flag!=null)
			Destroy(blue_flag);
		if(red_flag!=null)
			Destroy(red_flag);
		if(boss_rad_1!=null)
			Destroy(boss_rad_1);
		if(boss_rad_2!=null)
			Destroy(boss_rad_2);
		if(boss_rad_3!=null)
			Destroy(boss_rad_3);
		
		// The placeholder is replaced by ExplodedBoss at the same position and rotation, and then
		// the real boss is switched on.
		Vector3 boss_csd_pos=boss.transform.position;
		Quaternion boss_csd_Rota=boss.transform.rotation;
		Destroy(boss);//boss1
		Instantiate(ExplodedBoss, boss_csd_pos, boss_csd_Rota);//boss1
		real_boss.SetActive(true);		//boss1
		
		// HP must be scaled before set_boss_hp_bar reads maxHP, or the bar's ratio would use the
		// unscaled maximum.
		set_bossHP_according_players();//void
		set_boss_hp_bar();//void
		
		if(tankGame_Over!=null)//boss1
		{
			tankGame_Over.SetActive(true);	
		}
		
		if((TNManager.players.Count>0)&&countOfBoss_tank!=null)
		{
			countOfBoss_tank.SetActive(true);	
		}
		
		
		if(TNManager.isHosting)//boss1
		{
			// Only the host schedules the factory start.
			Invoke("factory_begain_work",waitTimeToCreat);//void
		}
	}
	
	private void factory_begain_work()
	{
		int num_of_delay;
		// The delay depends on how many players are ranked. For example, 3 rows give 14 for the
		// first factory and 13 for the second, and any count outside 1 to 4 gives 20.
		switch(rankings.GetLength(0))
		{
		case 1: num_of_delay=20;break;
		case 2: num_of_delay=18;break;
		case 3: num_of_delay=14;break;
		case 4: num_of_delay=11;break;
		default:num_of_delay=20;break;
		}
		if(TankFactoryThink1!=null)
		{
			TankFactoryThink1.GetComponent<TankFactoryThinking>().time_of_creat=num_of_delay;
			TankFactoryThink1.GetComponent<TankFactoryThinking>().be_fanzhuan=true;
		}
		if(TankFactoryThink2!=null)
		{
			TankFactoryThink2.GetComponent<TankFactoryThinking>().time_of_creat=num_of_delay-1;
			TankFactoryThink2.GetComponent<TankFactoryThinking>().be_fanzhuan=true;
		}
	}
	
	private void set_boss_hp_bar()      //boss 1
	{
		hp_bar_boss.gameObject.SetActive(true);                  //boss1
		maxboss_hp=real_boss.GetComponent<ai_HP_public>().maxHP;
		hp_bar_boss.FindChild("Bar").GetComponent<UISlider>().value=1f;
	}
	
	/// <summary>
	/// Maps HP to the slider's 0–1 range. For example, 150 of a 300 maximum gives 0.5, and any
	/// value at or below zero clamps the bar to 0.
	/// </summary>
	public void refesh_boss_hp_bar(int current_hp)
	{
		if(current_hp<=0)
			bar_slider.value=0f;
		else
			bar_slider.value=(float)current_hp/maxboss_hp;
	}
	
	[RFC]
	private void Toast_Msg1()
	{
		mm.toast_msg("　　进入绿色圆环　　（所有玩家）");
	}
	
	private void play_boss_music()     //boss1
	{
		bs.Play();     //boss1
	}
	
	private void check_boss_dead()
	{
		// Unity treats a destroyed object as null, so this fires once after the boss dies, gated
		// by flag5.
		if(real_boss==null&&flag5)
		{
			tno.Send("all_invincible",TNet.Target.All);
			Invoke("All_load_pass_page", 8f);
			flag5=false;
		}
	}
	
	/// <summary>
	/// Runs on every client: it stops both factories, removes every Enemy-tagged object and clears
	/// each Player's dead_died_updated.
	/// </summary>
	[RFC]
	private void all_invincible( )
	{
		if(TankFactoryThink1!=null)
		{
			TankFactoryThink1.GetComponent<TankFactoryThinking>().be_fanzhuan=false;
		}
		if(TankFactoryThink2!=null)
		{
			TankFactoryThink2.GetComponent<TankFactoryThinking>().be_fanzhuan=false;
		}
		Destroy(tankGame_Over);
		Destroy(countOfBoss_tank);
		
		GameObject[] player_isdead=GameObject.FindGameObjectsWithTag("Enemy");
		for(int ix=0;ix<player_isdead.Length;ix++)
		{
			Destroy(player_isdead[ix].gameObject);
		}
		
		// Sets flag5 on clients as well, where check_boss_dead never runs.
		flag5=false;
		GameObject[] player_isupadte=GameObject.FindGameObjectsWithTag("Player");
		for(int ix=0;ix<player_isupadte.Length;ix++)
		{
			player_isupadte[ix].GetComponent<main_HP_manager>().dead_died_updated=false;
		}
		
	}
	
	
	private void All_load_pass_page()
	{
		string forSendString =string.Empty;
		string[] forSendString2=new string[rankings.GetLength(0)];
		// Serializes rows as "id-kills" joined by "|" with no trailing separator. For example,
		// {{7,3},{9,5}} becomes "7-3|9-5".
		for(int ix=0;ix<rankings.GetLength(0);ix++)
		{
			forSendString2[ix]=rankings[ix,0]+"-"+rankings[ix,1];
			if(ix!=rankings.GetLength(0)-1)
			{
				forSendString+=forSendString2[ix].ToString()+"|";
			}
			else
			{
				forSendString+=forSendString2[ix].ToString();
			}
		}
		
		tno.Send("show_pass_page1",TNet.Target.All,forSendString);
		         
	}
	
	[RFC]
	private void show_pass_page1(string message)
	{
		if(!SET_arg.misson_2_F)
		{
			bs.Stop();
			bs.clip=boss_destroyed_bgm;                   //boss1
			bs.Play();
		}
		string[] forMessage=message.Split('|');
		
		int[,] restoreArr=new int[forMessage.Length,2];
		for(int ix=0;ix<forMessage.Length;ix++)
		{
			string[] krl=forMessage[ix].Split('-');
			// int.Parse throws if a field is not a number, which would stop the page from being
			// built.
			restoreArr[ix,0]=int.Parse(krl[0]);
			restoreArr[ix,1]=int.Parse(krl[1]);
		}
		Bar_bg.SetActive(false);
		ranking_plane.SetActive(true);
		
		//show
		int hisPlace=0;
		// Picks the row with the most kills, and the first row wins a tie. For "7-3|9-5" hisPlace
		// becomes 1.
		int hisNumKilled=restoreArr[0,1];
		for(int ix=0;ix<restoreArr.GetLength(0);ix++)
		{
			if(restoreArr[ix,1]>hisNumKilled)
			{
				hisNumKilled=restoreArr[ix,1];
				hisPlace=ix;
			}
		}
		for(int ix=0;ix<restoreArr.GetLength(0);ix++)
		{
			GameObject rank_item=NGUITools.AddChild(ranking_plane, ranking_item);
			// Cards are laid out 532 units apart, starting at x = -780.
			rank_item.transform.localPosition=new Vector3(-780+ix*532,365,0);
			rank_item.transform.FindChild("player_title").GetComponent<UILabel>().text="玩家"+(ix+1);
			// If the id is no longer known to TNManager, the card shows an offline label, and the
			// local player's name is underlined with NGUI [u] tags.
			if(TNManager.GetPlayer(restoreArr[ix,0])==null)
		  rank_item.transform.FindChild("name").GetComponent<UILabel>().text="离线玩家";
		else
		{
			if(restoreArr[ix,0]==TNManager.player.id)
				rank_item.transform.FindChild("name").GetComponent<UILabel>().text="[u]"+TNManager.GetPlayer(restoreArr[ix,0]).name+"[/u]";
			else
		rank_item.transform.FindChild("name").GetComponent<UILabel>().text=TNManager.GetPlayer(restoreArr[ix,0]).name;
		}
			rank_item.transform.FindChild("value").GetComponent<UILabel>().text=restoreArr[ix,1].ToString();
			if(ix==hisPlace)
			{
				KilledNum=rank_item;
				Invoke("show_MVP", 5.3f);//void
			}
		}
		// The MVP badge appears at 5.3 s and the level changes at 10 s, both counted from this
		// call.
		Invoke("all_join_nexe_level", 10f);//void
		Player_control.local_player.transform.GetComponent<main_HP_manager>().set_HP_PaoDan_data_passed_stage();
	}
	
	private  void show_MVP()
	{
		if(KilledNum!=null)
		{
			if(!SET_arg.misson_2_F)
			{
				bs.Stop();
				bs.clip=pass_quest;
				bs.loop=false;
				bs.Play();
			}
			KilledNum.transform.FindChild("MVP").gameObject.SetActive(true);
		}
	}
	
	private void all_join_nexe_level()
	{
		string currentLevelName=Application.loadedLevelName;
		// Finds the current scene in map_misson_single. Each client runs this and loads the next
		// map itself.
		for(int ix=0;ix<SET_arg.map_misson_single.Length;ix++)
		{
			if(currentLevelName==SET_arg.map_misson_single[ix])
			{
				// Progress is saved only if it would not go backwards. The saved string has seven
				// dash-separated fields: five 1/0 mission flags, the coin count and the next
				// progress value.
				if(SET_arg.misson_6_F <=ix+1) 
				{
					string[] data=new string[7];
					data[0]=SET_arg.misson_1_F?"1":"0";
					data[1]=SET_arg.misson_2_F?"1":"0";
					data[2]=SET_arg.misson_3_F?"1":"0";
					data[3]=SET_arg.misson_4_F?"1":"0";
					data[4]=SET_arg.misson_5_F?"1":"0";
					data[5]=SET_arg.user_coin.ToString();			
					// The progress value is ix+2, except that 5 is skipped. For example, ix=3
					// stores 6 and ix=1 stores 3.
					if(ix + 2==5)
					         data[6]=(ix+2+1).ToString();
				        else
						 	 data[6]=(ix+2).ToString();
					SET_arg.misson_6_F =int.Parse(data[6]);
					string arr=data[0]+"-"+data[1]+"-"+data[2]+"-"+data[3]+"-"+data[4]+"-"+data[5]+"-"+data[6];					
					PlayerPrefs.SetString("data1",arr);
				}
				// After the last level all leave for the menu, as Final_boss_control does.
				if(ix<SET_arg.map_misson_single.Length-1)
					TNManager.LoadLevel(SET_arg.map_misson_single[ix+1]);
				else
				{
					TNManager.Disconnect();
					if(TNManager.isHosting) TNServerInstance.Stop("server.dat");
					Application.LoadLevel("Menu1_START");
				}
				break;
			}
		}
	}
	
	private void set_empty_ranking_list()
	{
		rankings=new int[TNManager.players.Count+1,2];
		rankings[0,0]=TNManager.playerID;
		rankings[0,1]=0;
		TNet.Player[] otherIds= TNManager.players.ToArray();
		if(TNManager.players.Count>0)
		{
			for(int ix=0;ix<otherIds.Length;ix++)
			{
				rankings[ix+1,0]=otherIds[ix].id;
				rankings[ix+1,1]=0;
			}
		}
	}
	
	public void update_player_kill_num(int idOfKiller)
	{
		if(rankings==null)
			return;
		for(int ix=0;ix<rankings.GetLength(0);ix++)
		{
			if(idOfKiller==rankings[ix,0])
			{
				rankings[ix,1]=rankings[ix,1]+1;
				break;
			}
		}
	}
	
	private void many_players_add_enemy_box()
	{
		tno.Send("add_enemy_box",TNet.Target.AllSaved, TNManager.players.Count+1);
	}
	
	[RFC]
	private void add_enemy_box(int howManyTank)
	{
		if(howManyTank>=2) 
		{
			if(red_flag!=null)
			   red_flag.SetActive (true);
			if(blue_flag!=null)
			   blue_flag.SetActive (true);
		}
	}
	
	private void check_is_players_game_over1()
	{
		if(flag4)
		{
			// Starts a one-second polling chain when the last Player snapshot was empty, and
			// re-arms this check 8 s later.
			if(myPlayers.Length==0)
			{
				Invoke("check_is_players_game_over2",1f);//void
				Invoke("recheck_later", 8f);//void
				flag4=false;
			}
		}
	}

	private int is_player_alivex=0;
	/// <summary>
	/// Each empty check adds one and schedules another. Any Player found resets the count and ends
	/// the chain.
	/// </summary>
	private void check_is_players_game_over2()
	{
		GameObject[] take_a_check=GameObject.FindGameObjectsWithTag("Player");
		if(take_a_check.Length==0)
		{
			is_player_alivex++;
			Invoke("check_is_players_game_over2",1f);
		}
		else
		{
			is_player_alivex=0;
			return;
		}
		
		// Passing six means at least seven consecutive empty checks. The clip comparison keeps the
		// game-over music from restarting on later checks.
		if(is_player_alivex>6)
		{
			tankGameOverPanel.GetComponent<UIPanel>().alpha=1f;
			if(!SET_arg.misson_2_F && bs.clip!=game_over)
			{
				bs.Stop();
				bs.loop=false;
				bs.clip=game_over;
				bs.Play();
			}
			Invoke("quit_the_game", 7f);
		}
	}
	private void recheck_later()
	{
		flag4=true;
	}
	
	private void quit_the_game()
	{
		// Every client disconnects, the host also stops its local server with "server.dat", and
		// then the hall scene loads.
		TNManager.Disconnect();
    if (TNManager.isHosting) TNServerInstance.Stop("server.dat");
		Application.LoadLevel("Menu2_game_hall");
	}
	
	private int tremableIndex=0;
	/// <summary>
	/// Each call moves the audio listener to the next Player in the list. For example, with 3
	/// players an index of 2 becomes 3 and wraps to 0.
	/// </summary>
	public void I_dead_chang_see_player()
	{
		GameObject[] player_in_scene=GameObject.FindGameObjectsWithTag("Player");
		if(player_in_scene!=null)
		{
			if(player_in_scene.Length>=2)
			{
			         tremableIndex++;
				if(tremableIndex>=player_in_scene.Length)
			      tremableIndex=0;
				int indexOfPlayer=tremableIndex;
				if(player_in_scene[indexOfPlayer]!=null)
				{
					GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow=player_in_scene[indexOfPlayer];
				}
			}
			else if(player_in_scene.Length==1)
			{
				if(player_in_scene[0]!=null)
				{
					GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow=player_in_scene[0];
				}
			}
		}
	}
	
	/// <summary>
	/// Each extra player adds a share of the base HP: 0.75 for a building and 0.95 otherwise. For
	/// example, a 1000-HP building with 2 other players becomes 1000 + 1500 = 2500, and 0 or more
	/// than 3 players leave it unchanged.
	/// </summary>
	private void set_bossHP_according_players()
	{
		ai_HP_public boss_hp=real_boss.GetComponent<ai_HP_public>();
		 int origin_HP=boss_hp.maxHP;
		float reduceRatio;
		if(isArchitecture)
			reduceRatio=0.75f;
		else
			reduceRatio=0.95f;
		switch(TNManager.players.Count)
		{
		case 0:
			
			break;
		case 1:
			boss_hp.maxHP=origin_HP+(int)(origin_HP*reduceRatio);
			break;
		case 2:
			boss_hp.maxHP=origin_HP+(int)(origin_HP*reduceRatio*2);
			break;
		case 3:
			boss_hp.maxHP=origin_HP+(int)(origin_HP*reduceRatio*3);
			break;
		default:
			break;
		}
	}
}
