/*
 * Runs a networked final-boss encounter over TNet. Once per second tick it measures the farthest
 * tagged player from the boss; when that player comes within 24 units, the host broadcasts
 * Load_Boss_level. That call swaps the boss object for a spawned enemy house, scales its HP by
 * player count and starts the tank factories. Kills are tallied per player id in record_int_array,
 * which the host builds after 11 s. When the boss health bar object disappears, the host packs
 * that table into an "id-kills|..." string, and every client parses it into a ranking panel with
 * an MVP and a timed clearance sequence. A separate loop ends the game after a run of checks that
 * find no players.
 */
using UnityEngine;

public class Final_boss_control : TNBehaviour
{
	public bool json_is_private_room;

	public GameObject boss_object;
	
	/// <私有变量声明>	
	
	private GameObject[] every_player_array;
	private GameObject call_ai_hp_bar;
	/// <summary>
	/// Each json_*_is_complate flag starts true and is cleared after its one-shot action fires;
	/// only json_all_player_dead_is_complate is set back to true, by recheck_later.
	/// </summary>
	private bool json_init_boss_is_complate = true;
	private bool json_invisible_box_is_complate = true;
	private bool json_boss_TIPS_is_complate = true;
	private bool json_add_enemy_list_is_complate = true;
	private bool json_all_player_dead_is_complate = true;
	/// <summary>
	/// Starts at 1000 so no range check passes before the first real distance sample, which is
	/// taken on ticks where i_stamp%3 == 0.
	/// </summary>
	private float boss_distance = 1000.0f;
	
	private float farmost_distance;	
	private GameObject[] recheck_player_array;
	

	/// </私有变量声明>
	
	Screen_Message_Manger message_script;
	Vector3 boss_pos;
	
	// 导入游戏关卡中的组件
	public GameObject invisible_box;
	public GameObject enemy_factory1_ingame;  
	public GameObject enemy_factory2_ingame;    
	public GameObject enemy_house;	
	public GameObject tank_factory1_ingame; 
	public GameObject tank_factory2_ingame; 	
	public GameObject add_2p_enemy_box;
	public GameObject boss_health_bar;
	
	/// <summary>
	/// One row per player: column 0 holds the TNet player id and column 1 the kill count, with the
	/// host in row 0. It stays null until set_empty_ranking_list runs on the host.
	/// </summary>
	public int[,] record_int_array;
	// 导入游戏关卡中的组件 ended
	
	//BOSS音乐
	public AudioClip boss_bgm;
	public AudioClip clearance_music;
	public AudioClip mvp_music;
	public AudioClip game_over_music;
	private AudioSource uniform_audio_source;
	
	// UI
	public GameObject before_ranking_box;
	public GameObject clear_time_bar;
	public GameObject kill_num_bar;	
	public GameObject ranking_title_bg;
	public GameObject score_title;
	public GameObject Label_collision_score;
	public GameObject score_flush;
	public GameObject score_bg;

	public Transform left_gun_pos;
	/// <summary>
	/// Index into the current Player-tagged array, advanced by I_dead_chang_see_player to choose
	/// who the audio listener follows.
	/// </summary>
	private int who_i_am_watch;
	public Transform right_gun_pos;
	public Transform collision_hp_bar;
	/// <summary>
	/// Scaled boss max HP, captured in set_boss_hp_bar and used as the denominator in
	/// refesh_boss_hp_bar.
	/// </summary>
	private int my_collision_hp;
	private UISlider hp_slider;
	public GameObject break_changing_bar;
	private GameObject MVP_instance;
	public GameObject change_sky_box;
	public GameObject new_break_changing_sky;
	public GameObject new_break_changing_terrain;
	public GameObject new_human_building_box;
	public GameObject new_change_terrain_box;
	public Transform reload_room;
	public AudioClip change_sky_shader;
	public AudioClip change_terrain_shader;	
	public float factory_speed = 20.0f;

 
	void Awake()
	{
		message_script = GameObject.Find("/UI Root/Panel_normal_control/Label_Message").GetComponent<Screen_Message_Manger>();		
		boss_pos = this.transform.position;

		// Hidden at start; flicker_the_sigle toggles it once players are within 200 units.
		invisible_box.SetActive(false);		  
		//TIPS1初始化
		if(TNManager.isHosting ) Invoke("set_empty_ranking_list",11.0f);
		//TIPS2初始化
		if(TNManager.isHosting)Invoke("many_players_add_enemy_box",13.0f);
		
		uniform_audio_source = GameObject.Find("/NET_Manager/Music_Manger").GetComponent<AudioSource>();
		// The slider is cached here so refesh_boss_hp_bar can update it without a lookup.
		hp_slider = collision_hp_bar.FindChild("Bar").GetComponent<UISlider>();
		// change_sky runs after a 2.7 s delay and swallows any failure to find the camera.
		Invoke("change_sky",2.7f);
		
		
	}
	
 	void Start()
	{
		every_player_array = GameObject.FindGameObjectsWithTag("Player");
	}
	
 	void Update()
	{
		// Work happens only on frames where the one-second flag is set. The i_stamp modulo spreads
		// tasks: the player list is refreshed every 4th tick, the distance every 3rd, and the
		// death checks every 2nd.
		if(Event_clock_with_time._1s_ad)
		{
			if( Event_clock_with_time.i_stamp%4 == 0 )
			{
				every_player_array = GameObject.FindGameObjectsWithTag("Player");
			}
				

			if( Event_clock_with_time.i_stamp%3 == 0 )
			{
				// Using the farthest player means the stage starts only when every cached player
				// is close. For example, players at 10 and 30 units give 30, so nothing triggers
				// until both are within 24.
				call_ai_hp_bar = find_farmost_player();
				if(call_ai_hp_bar!=null){
					// If no player is returned, boss_distance keeps its previous value.
					boss_distance = Vector3.Distance(boss_pos, call_ai_hp_bar.transform.position);		
				}
					 
			}
			
			
			if(boss_distance<200.0f)
			{	
				flicker_the_sigle();	
				
				// Only the host sends the boss-stage RFC, and the flag keeps it to a single send.
				if(boss_distance<24.0f && json_init_boss_is_complate && TNManager.isHosting)
				{
					tno.Send("Load_Boss_level",TNet.Target.All);
					json_init_boss_is_complate = false;
				}
			}
	 
			
			if(TNManager.isHosting && Event_clock_with_time.i_stamp%2 == 0)
			{
				check_boss_dead();
			}	
 
			
			if( Event_clock_with_time.i_stamp%2 == 0 )check_is_players_game_over1();
			
			
		}
	}
	
	
	
	private void flicker_the_sigle()
	{
		// Flipping the active state on each one-second tick makes the box blink. Once
		// Load_Boss_level clears the flag, the box is forced off.
		if(json_invisible_box_is_complate){
			invisible_box.SetActive(!invisible_box.activeInHierarchy);			
		}else
		{
			invisible_box.SetActive(false);
		}
		
		if(json_boss_TIPS_is_complate && TNManager.isHosting)
		{
			tno.Send("Toast_Msg1",TNet.Target.All);
			json_boss_TIPS_is_complate = false;
		}

	}
	
	
	private GameObject find_farmost_player()
	{
		// Starts from element 0's distance and index 0. The strict > comparison keeps the earliest
		// index when distances tie.
		if(  every_player_array.Length == 0) return null;
		
		int id = 0;
		if(every_player_array[0]!=null) farmost_distance = Vector3.Distance(boss_pos, every_player_array[0].transform.position);
		for(int i = 0 ; i < every_player_array.Length; i ++)
		{
			if(every_player_array[i]!=null)
			{
				float distance1 = Vector3.Distance(boss_pos, every_player_array[i].transform.position);
				if(distance1 > farmost_distance)
				{
					farmost_distance = distance1;
					id = i;
				}					
			}

		}
		return every_player_array[id];
	}
	
 	/*
	 * 在服务器和客户端都描述BOSS被群起攻之的过程
	 */ 
	[TNet.RFC]
	void Load_Boss_level()
	{
		// When SET_arg.misson_2_F is set, every music change in this class is skipped.
		if(! SET_arg.misson_2_F )
		{
			GetComponent<AudioSource>().Play();			
			uniform_audio_source.Stop();
			uniform_audio_source.clip = boss_bgm;
			// The shared music source switches to the boss track 1.38 s after this object's own
			// sound starts.
			Invoke("play_boss_music",1.38f);			
		}
		Player_control.local_player.gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("BOSS关卡");
		// Clearing this flag stops the blinking marker for good.
		json_invisible_box_is_complate = false;
		//如果存在关卡开启时自动召唤的物体则销毁这些物体
		if(enemy_factory1_ingame!=null) 
		{
			Destroy(enemy_factory1_ingame);
		}	
		if(enemy_factory2_ingame!=null) 
		{
			Destroy(enemy_factory2_ingame);
		}	
		if(add_2p_enemy_box!=null){
			Destroy(add_2p_enemy_box);
		}	
		if(clear_time_bar!=null){
			Destroy(clear_time_bar);
		}	
		if(kill_num_bar!=null){
			Destroy(kill_num_bar);
		}	
		if(score_title!=null){
			Destroy(score_title);
		}
		if(Label_collision_score!=null){
			Destroy(Label_collision_score);
		}
		if(score_flush!=null){
			Destroy(score_flush);
		}			
		if(score_bg!=null){
			Destroy(score_bg);
		}
	
		// Position and rotation are read before Destroy so that enemy_house spawns exactly where
		// the boss stood.
		Vector3 vector3 = boss_object.transform.position; 
		Quaternion quaternion = boss_object.transform.rotation;	
		Destroy(boss_object);
		Instantiate(enemy_house,vector3,quaternion);
		boss_health_bar.SetActive(true);
		// HP is scaled before set_boss_hp_bar reads maxHP, so the bar's denominator matches the
		// scaled value.
		set_bossHP_according_players();
		set_boss_hp_bar();
		
		//start factory script
		if(tank_factory1_ingame!=null)
		{
			tank_factory1_ingame.SetActive(true);
		}
		// The second tank factory starts only when the TNet player list is non-empty.
		if(TNManager.players.Count > 0 && tank_factory2_ingame!=null)
		{
			tank_factory2_ingame.SetActive(true);
		}
			
		// The host starts factory production after factory_speed seconds, which defaults to 20.
		if(TNManager.isHosting) Invoke("factory_begain_work",factory_speed);
	}
	
	void factory_begain_work()
	{
		// Reads the row count of record_int_array, so set_empty_ranking_list must already have
		// run.
		int player_count = record_int_array.GetLength(0);
		
		int factory_work_time;
		// More players give a shorter work time. With 3 rows the result is 25, so the left gun
		// gets 27 and the right gun 24. Five or more rows fall back to 30.
		switch(player_count)
		{
			case 1:
				factory_work_time = 30;
				break;
			
			case 2:
				factory_work_time = 27;
				break;

			case 3:
				factory_work_time = 25;
				break;
				
			case 4:
				factory_work_time = 23;
				break;
			
			default :
				factory_work_time = 30;
				break;
		}
		
		if(left_gun_pos!=null)
		{
			left_gun_pos.GetComponent<TankFactoryThinking>().time_of_creat = factory_work_time + 2;
			// be_fanzhuan is set true here and set back to false in all_invincible.
			left_gun_pos.GetComponent<TankFactoryThinking>().be_fanzhuan = true;
		}
		
		if(right_gun_pos!=null)
		{
			right_gun_pos.GetComponent<TankFactoryThinking>().time_of_creat = factory_work_time - 1;
			right_gun_pos.GetComponent<TankFactoryThinking>().be_fanzhuan =  true;
		}
	}
	
	void set_boss_hp_bar()
	{	
		collision_hp_bar.gameObject.SetActive(true);		
 
		my_collision_hp = boss_health_bar.GetComponent<ai_HP_public>().maxHP;	
		collision_hp_bar.FindChild("Bar").GetComponent<UISlider>().value = 1.0f;
	}
	
	public void refesh_boss_hp_bar(int jisuan_number)
	{
		if(hp_slider==null)
		{
			return;
		}
		// Zero or negative HP shows an empty bar. Otherwise the fill is a fraction of the scaled
		// max, e.g. 450 / 1800 = 0.25.
		if(jisuan_number <= 0)
		{
			hp_slider.value = 0.0f;
		}
		else
		{
			hp_slider.value = (float)jisuan_number/(float)my_collision_hp;
		}
	}	
	
	[TNet.RFC]
	void Toast_Msg1()
	{
		message_script.toast_msg("\u3000\u3000进入绿色圆环\u3000\u3000（所有玩家）");
	}
	
	void play_boss_music()
	{
		uniform_audio_source.Play();
	}
	
	void check_boss_dead()
	{
		// The boss counts as dead when the health bar object is gone. The flag makes this fire
		// once, and all_invincible also clears it on every instance.
		if(boss_health_bar==null && json_add_enemy_list_is_complate)
		{
			tno.Send("all_invincible",TNet.Target.All);
			// The host gathers the pass-page data 8 s after the boss dies.
			Invoke("All_load_pass_page",8.0f);
			json_add_enemy_list_is_complate = false;
		}
	}
	
	[TNet.RFC]
	void all_invincible()
	{
		//把所有工厂的logic关闭
		if(left_gun_pos!=null)
		{
			left_gun_pos.GetComponent<TankFactoryThinking>().be_fanzhuan=false;
		}
		
		if(right_gun_pos!=null)
		{
			right_gun_pos.GetComponent<TankFactoryThinking>().be_fanzhuan=false;
		}		
		// Removes both factories and every Enemy-tagged object, then resets dead_died_updated on
		// every player.
		Destroy(tank_factory1_ingame);
		Destroy(tank_factory2_ingame);
		//清除中场战斗里所有剩余的敌军单位
		GameObject[] temp_array = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i = 0; i < temp_array.Length ; i ++)
		{
			Destroy(temp_array[i].gameObject);
		}
		json_add_enemy_list_is_complate = false;
 
		GameObject[] _players = GameObject.FindGameObjectsWithTag("Player");
		for(int i = 0 ; i < _players.Length ; i ++)
		{
			_players[i].GetComponent<main_HP_manager>().dead_died_updated = false;
		}
	}
	
	//获取所有玩家通关的信息
	void All_load_pass_page()
	{
		// Packs each row as "id-kills" joined by '|'. For example, rows [5,3] and [7,0] become
		// "5-3|7-0".
		string temp_all ="";
		string[] temp_info_array = new string[record_int_array.GetLength(0)];
		for(int i = 0 ;i < record_int_array.GetLength(0);i ++)
		{
			temp_info_array[i] = record_int_array[i,0].ToString()+'-'+record_int_array[i,1].ToString();
			if(i!=record_int_array.GetLength(0)-1)
			{
				temp_all = temp_all + temp_info_array[i]+'|';
			}else{
				temp_all = temp_all + temp_info_array[i]; 
			}

		}
		// Sent to all players, including the host.
		tno.Send("show_pass_page1",TNet.Target.All,temp_all);
		
	}
	
	[TNet.RFC]
	void show_pass_page1(string info_to_sort)
	{		
		if(! SET_arg.misson_2_F )
		{
			uniform_audio_source.Stop();
			uniform_audio_source.clip = clearance_music;
			uniform_audio_source.Play();	
		}

		
		// Reverses the packing from All_load_pass_page. A malformed entry makes int.Parse throw.
		string[] sample_info_array = info_to_sort.Split(new char[]{'|'});
		
 
		int [,] info_array_to_sort = new int[sample_info_array.Length,2];
		for(int i = 0 ; i < sample_info_array.Length ; i++)
		{
				
			string[] huafen_temp = sample_info_array[i].Split(new char[]{'-'});
			info_array_to_sort[i,0] = int.Parse(huafen_temp[0]);
			info_array_to_sort[i,1] = int.Parse(huafen_temp[1]);
		}
		
		before_ranking_box.SetActive(false);
		break_changing_bar.SetActive(true);
		//找出拥有最大的玩家 分数的id
		int  max_kill_id = 0;
		int  temp_score = info_array_to_sort[0,1];
		for(int i = 0 ; i < info_array_to_sort.GetLength(0) ; i ++)
		{
			if(info_array_to_sort[i,1] > temp_score)
			{
				temp_score = info_array_to_sort[i,1];
				max_kill_id = i;
			}	
		}
		
		//把playe的名称和数据显示整齐在排行榜面板上
		for(int i = 0 ; i < info_array_to_sort.GetLength(0) ; i ++)
		{
			GameObject sub = NGUITools.AddChild(break_changing_bar,ranking_title_bg);
			// Panels are spaced 532 units apart starting at x = -780, so row 0 sits at -780 and
			// row 1 at -248.
			sub.transform.localPosition = new Vector3(-780 + i*532,365,0);
			//设定玩家是几P玩家
			sub.transform.FindChild("player_title").GetComponent<UILabel>().text = "玩家"+(i+1);
			//设定 玩家的名称
			if(TNManager.GetPlayer(info_array_to_sort[i,0]) == null)
			{
				sub.transform.FindChild("name").GetComponent<UILabel>().text ="离线玩家";
			}
			else if(info_array_to_sort[i,0] == TNManager.player.id) 
			{
				sub.transform.FindChild("name").GetComponent<UILabel>().text ="[u]"+TNManager.GetPlayer(info_array_to_sort[i,0]).name+"[/u]";
			}
			else
			{
				sub.transform.FindChild("name").GetComponent<UILabel>().text = TNManager.GetPlayer(info_array_to_sort[i,0]).name;
			}
			//设定 玩家的击杀数
			sub.transform.FindChild("value").GetComponent<UILabel>().text = info_array_to_sort[i,1].ToString();	
			if(i == max_kill_id)
			{
				MVP_instance = sub;
				// The MVP is revealed 5.3 s after the panel is built, and the clearance sequence
				// starts at 8.5 s.
				Invoke("show_MVP",5.3f);
			}
		}

		Invoke("clearance_show",8.5f);
		Player_control.local_player.GetComponent<main_HP_manager>().set_HP_PaoDan_data_passed_stage();

	}
	
	void show_MVP()
	{
		if(MVP_instance!=null)
		{
			if(! SET_arg.misson_2_F )
			{
				uniform_audio_source.Stop();
				uniform_audio_source.clip = mvp_music;
				uniform_audio_source.loop = false;
				uniform_audio_source.Play();
			}

			MVP_instance.transform.FindChild("MVP").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Loads the next entry in SET_arg.map_misson_single. On the last level it disconnects and returns to
	/// the menu. If the current level is not in the array, nothing happens.
	/// </summary>
	void all_join_nexe_level()
	{
		string now_name = Application.loadedLevelName;
		for(int i = 0; i < SET_arg.map_misson_single.Length ; i ++)
		{
			if(now_name == SET_arg.map_misson_single[i])
			{
				//如果当前关卡不是最高关卡
				if(i<SET_arg.map_misson_single.Length - 1)
				{
					TNManager.LoadLevel(SET_arg.map_misson_single[i+1]);
				}
				//否则退出游戏
				else
				{
					TNManager.Disconnect();
					// When hosting, the local server is also stopped before the menu scene loads.
					if(TNManager.isHosting) TNServerInstance.Stop ("server.dat");
					Application.LoadLevel("Menu1_START");
				}
				break;
			}
		}
	}
	
	
	void set_empty_ranking_list()
	{
		// The table has one row more than the TNet player list: the host goes in row 0 and the
		// listed players follow. For example, 2 others give 3 rows.
		record_int_array = new int[TNManager.players.Count + 1,2];
		record_int_array[0,0] = TNManager.playerID;
		record_int_array[0,1] = 0;
		TNet.Player[] saonimawdedaima = TNManager.players.ToArray();
		if( TNManager.players.Count> 0)
		{
			for( int i = 0 ; i < saonimawdedaima.Length ; i ++ )
			{
				record_int_array[ i + 1,0] = saonimawdedaima[i].id;
				record_int_array[ i + 1,1] = 0;
			}
		}
	}	


	public void update_player_kill_num(int player_id)
	{	
		// Kills reported before the table exists are dropped.
		if(record_int_array == null)
		{
			return;	
		}
		
		for(int i = 0 ; i < record_int_array.GetLength(0) ; i ++)
		{
			// Only the first row with a matching id is incremented; unknown ids change nothing.
			if(player_id == record_int_array[i,0])
			{
				record_int_array[i,1] = record_int_array[i,1]+1;
				break;
			}
		}
	}
	
	void many_players_add_enemy_box()
	{
		// AllSaved asks the server to keep this RFC so players who join later also receive it. The
		// argument counts the host plus the listed players.
		tno.Send("add_enemy_box",
				//转发身份有点奇怪定义为All_Saved
				TNet.Target.AllSaved
				//参数 = 玩家数量
				,TNManager.players.Count + 1
				);
	}
	
	[TNet.RFC]
	void add_enemy_box(int player_num)
	{
		// With two or more players, the second enemy factory starts at once and the 2P enemy box
		// appears 122 s later.
		if(player_num >= 2)
		{
			if(enemy_factory2_ingame!=null)
			{
				enemy_factory2_ingame.SetActive(true);
			}
			Invoke("add_2p_enemy_invoke",122.0f);
		}
	}
 
	void add_2p_enemy_invoke()
	{
		if(add_2p_enemy_box!=null) add_2p_enemy_box.SetActive(true);
	}
	
	void check_is_players_game_over1()
	{
		// An empty cached player list starts the confirmation loop after 1 s and re-arms this flag
		// 8 s later.
		if(json_all_player_dead_is_complate && every_player_array.Length == 0)
		{
			Invoke("check_is_players_game_over2",1.0f);	
			Invoke("recheck_later",8.0f);
			json_all_player_dead_is_complate = false;
		}
	}
	/// <summary>
	/// Number of consecutive one-second checks that found no Player-tagged objects.
	/// </summary>
	int count_to_confirm;
	void check_is_players_game_over2()
	{		
		//记录所有玩家
		recheck_player_array = GameObject.FindGameObjectsWithTag("Player");
		//如果没有玩家其中一个人出现失败条件则
		if(recheck_player_array.Length == 0)
		{
			// The check reschedules itself each second while no players are found; finding any
			// player resets the count and ends the loop.
			count_to_confirm ++;		//把次数逐渐提高
			Invoke("check_is_players_game_over2",1.0f);		//1秒之后再进行考验
		}else	//反之如果有玩家存在则刷新次数归零
		{
			count_to_confirm = 0;
			return;
		}
		//如果次数超过某个阀值页面进行渐变 并且游戏进行结束显示
		if(count_to_confirm > 6)
		{			
			reload_room.GetComponent<UIPanel>().alpha = 1.0f;
			// Comparing the clip stops the game-over track from restarting on later passes.
			if(! SET_arg.misson_2_F && uniform_audio_source.clip != game_over_music )
			{				
				uniform_audio_source.Stop();		
				uniform_audio_source.loop = false;
				uniform_audio_source.clip = game_over_music;
				uniform_audio_source.Play();
			}
				
			Invoke("quit_the_game",7.0f);
		}	
	}	
	
	void recheck_later()
	{
		json_all_player_dead_is_complate = true;
	}
	
	void quit_the_game()
	{
		TNManager.Disconnect();
		if(TNManager.isHosting) TNServerInstance.Stop ("server.dat");
		Application.LoadLevel("Menu1_START");
	}	
	
	public void I_dead_chang_see_player()
	{
		GameObject[] temp_sample = GameObject.FindGameObjectsWithTag("Player");
		
		if( temp_sample != null )
		{
			// Advances the index and wraps it, so with 3 players it goes 0→1→2→0.
			if( temp_sample.Length >= 2 )
			{
				who_i_am_watch ++;
				if(who_i_am_watch >= temp_sample.Length)
				{
					who_i_am_watch = 0;
				}		
				
				int tt = who_i_am_watch;
				
				if( temp_sample[tt]!=null ){
					GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow = temp_sample[tt];
				}
				
			} 
			else if( temp_sample.Length == 1 && temp_sample[0]!=null )
			{
				GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow = temp_sample[0];
			}		
		}
	}
	
	void set_bossHP_according_players()
	{
		ai_HP_public temp = boss_health_bar.GetComponent<ai_HP_public>();
		int per0 = temp.maxHP;
		float per1;
		// A private room adds 75% of the base HP per other player, and any other room adds 95%.
		// For example, base 1000 with 2 others in a public room gives 1000 + (int)(1000*0.95*2) =
		// 2900. With 0 or 4 or more others, maxHP is left unchanged.
		if(json_is_private_room)
		{
			per1 = 0.75f;
		}else
		{
			per1 = 0.95f;
		}
		float per2 = per1;
		
		switch(TNManager.players.Count)
		{	
			case 0:		
			break;
			
			case 1:
			temp.maxHP = per0 + (int)(per0*per2);
			break;
			
			case 2:
			temp.maxHP = per0 + (int)(per0*per2*2);
			break;	
			
			case 3:
			temp.maxHP = per0 + (int)(per0*per2*3);
			break;	
			
			default:
			break;			
		}
	}
	
	void clearance_show()
	{
		break_changing_bar.SetActive(false);
		change_sky_box.SetActive(true);
		
		if(! SET_arg.misson_2_F)
		{
			uniform_audio_source.clip = change_sky_shader;
			uniform_audio_source.loop = false;			
			uniform_audio_source.Play();			
		}		
		// Step 2 runs 20 s after this call and step 3 runs 39 s after it.
		Invoke("clearance_step_2",20.0f);
		
		Invoke("clearance_step_3",39.0f);
	}
	void clearance_step_2()
	{
		new_break_changing_sky.SetActive(false);
		new_break_changing_terrain.SetActive(true);
		if(! SET_arg.misson_2_F)
		{
			uniform_audio_source.Stop();
			uniform_audio_source.clip = change_terrain_shader;
			uniform_audio_source.loop = true;
			uniform_audio_source.Play();
		}				
		new_change_terrain_box.SetActive(true);
		 
	}
	
	void clearance_step_3()
	{
		new_break_changing_terrain.SetActive(false);
		new_human_building_box.SetActive(true);	
	}
	
	public void clearance_quit()
	{
		if(TNManager.isConnected)
		{
			TNManager.Disconnect();
			if(TNManager.isHosting) TNServerInstance.Stop ("server.dat");
		}		
	}
	
	public void B_clearance_share()
	{
		// Sets the flag and disconnects; unlike quit_the_game, no scene is loaded here.
		SET_arg.json_join_tianMao_website = true;
		if(TNManager.isConnected)
		{
			TNManager.Disconnect();
			if(TNManager.isHosting) TNServerInstance.Stop ("server.dat");
		}
	}
	
	void change_sky()
	{
		// If the camera object is not found, the resulting exception is swallowed and the
		// background stays unchanged.
		try
		{
			GameObject camera_player_go = GameObject.Find("/Camera_player(Clone)/Camera");

			//设定Camera的背景色
			camera_player_go.GetComponent<Camera>().backgroundColor = Color.gray;
		}catch
		{
		}
	}

}
