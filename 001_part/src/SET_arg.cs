/*
 * Loads, holds and saves the game's global settings and unlock state as public static fields.
 * Awake picks a frame rate from system memory and builds a 13-character machine_id. It then reads
 * the PlayerPrefs key data1 (mission flags, coins and a mission-6 number) and the key data2
 * (purchase flags and the selected vehicle, prefixed with machine_id). save_set_info_data and
 * save_money_bought_data write the same two keys back in the layouts the loaders parse, so a
 * change to one side must be matched on the other. Start later fills average_aspact from an
 * Android plugin call, and the remaining statics are tuning values, map tables and match flags.
 */
using UnityEngine;


public class SET_arg : MonoBehaviour {
	
	private void init_machine_need(){
		machine_capability_optimize();

		// Must run before load_pay_data, which compares the first 13 characters of data2 against
		// machine_id and also builds its default record from it.
		machine_id = make_unique_address();

		manual_buy_id = make_manual_buy_id();

		// query_time is stored as a string; a non-numeric stored value makes int.Parse throw here,
		// and the rest of this loading does not run.
		query_time = int.Parse(PlayerPrefs.GetString("query_time", "0"));

		// The saved name is copied onto the local TNet player as well as kept in player_name.
		player_name = PlayerPrefs.GetString("name", "小瓶盖");
		TNManager.player.name = player_name;

		// data1 holds seven hyphen-separated fields: five mission flags as 1 or 0, the coin count,
		// then misson_6_F as an integer. With nothing saved, the default gives missions 1 and 5
		// true, 0 coins and misson_6_F = 1, which replaces the field initializer of 7.
		string prefs_data = PlayerPrefs.GetString("data1","1-0-0-0-1-0-1");
		string[] get_data = prefs_data.Split('-');
		// Any other field count leaves all seven statics at their initializers, while a
		// non-integer in either numeric field makes int.Parse throw.
		if(get_data.Length==7){
			misson_1_F = get_data[0]=="1"?true:false;
			misson_2_F = get_data[1]=="1"?true:false;
			misson_3_F = get_data[2]=="1"?true:false;
			misson_4_F = get_data[3]=="1"?true:false;
			misson_5_F = get_data[4]=="1"?true:false;
			user_coin = int.Parse(get_data[5]);
			misson_6_F = int.Parse(get_data[6]);
		}

		load_pay_data();

	}

	private void Awake(){
		init_machine_need();
	}

	private void Start(){
		// average_aspact becomes 5.0 whenever the Android lookup has no activity or throws.
		average_aspact=get_SpaceOfDevice();
	}
	
	//唯一身份限制
	private string make_unique_address(){
		// Builds a fixed 13-character id: "cd", the last six characters of the device identifier,
		// "e1", then the last three digits of system memory in MB. For example, an identifier
		// ending "a1b2c3" with 3821 MB gives "cda1b2c3e1821". Constants replace an identifier of
		// six characters or fewer, or one that throws, and a memory figure under three digits.
		string id=string.Empty;
		try{
			id=SystemInfo.deviceUniqueIdentifier.ToString();
		}catch{
		}
		if(id.Length>6)id=id.Substring(id.Length-6,6);
		else id="66c6ec";
		string mem=SystemInfo.systemMemorySize.ToString();
		if(mem.Length>=3)mem=mem.Substring(mem.Length-3,3);
		else mem="369";
		string machine_id_me="cd"+id+"e1"+mem;
		
		return machine_id_me;
	}


	//重置购买记录
	private void reset_default_keys(){
		// Rewrites data2 with the default purchase flags (only money_bought_garage[0] set, vehicle
		// 0), then a random digit 0–8 and a trailing d.
		System.Random rondom=new System.Random();
		int random_number=rondom.Next(0,9);
		PlayerPrefs.SetString("data2",machine_id+"0000100000"+random_number+"d");
		
	}
	//保存游戏设置
	public static void save_set_info_data(){

		// The field order must match the parser in init_machine_need: five flags, then coins, then
		// misson_6_F.
		string[] flags=new string[7];
		flags[0]=misson_1_F?"1":"0";
		flags[1]=misson_2_F?"1":"0";
		flags[2]=misson_3_F?"1":"0";
		flags[3]=misson_4_F?"1":"0";
		flags[4]=misson_5_F?"1":"0";
		flags[5]=user_coin.ToString();
		flags[6]=misson_6_F.ToString();
		string data=flags[0]+"-"+flags[1]+"-"+flags[2]+"-"+flags[3]+"-"+flags[4]+"-"+flags[5]+"-"+flags[6];
		PlayerPrefs.SetString("data1",data);
	}

	//save money edit
	public static void save_money_bought_data(){
		
		// Builds the 10 characters that load_pay_data reads from offset 13: four rugged flags,
		// five money_bought_garage flags, then use_garage_ahead. use_garage_ahead must stay a
		// single digit, because load_pay_data accepts only a 25-character record and reads one
		// character for it.
		string[] flags=new string[10];
		flags[0]=use_garage_rugged_1_F?"1":"0";
		flags[1]=use_garage_rugged_2_F?"1":"0";
		flags[2]=use_garage_rugged_3_F?"1":"0";
		flags[3]=use_garage_rugged_4_F?"1":"0";
		try{
			flags[4]=money_bought_garage[0]?"1":"0";
		}catch{
		}
		try{
			flags[5]=money_bought_garage[1]?"1":"0";
		}catch{
		}
		try{
			flags[6]=money_bought_garage[2]?"1":"0";
		}catch{
		}
		try{
			flags[7]=money_bought_garage[3]?"1":"0";
		}catch{
		}
		try{
			flags[8]=money_bought_garage[4]?"1":"0";
		}catch{
		}
		flags[9]=use_garage_ahead.ToString();
		string data=flags[0]+flags[1]+flags[2]+flags[3]+flags[4]+flags[5]+flags[6]+flags[7]+flags[8]+flags[9];

		
		// Next(0,9) yields 0–8. The digit and the trailing c pad the record to 25 characters (13 +
		// 10 + 1 + 1), and loading does not check them.
		System.Random rondom=new System.Random();
		int random_number=rondom.Next(0,9);

		//记录买的东西
		PlayerPrefs.SetString("data2",machine_id+data+random_number+"c");
		
	}

	//机器的专属编码id
	public static string machine_id;

	//设备屏幕提示最佳比例
	public static float average_aspact;

	//按内存设置帧率
	private void machine_capability_optimize(){
		// systemMemorySize is in MB: 1500 gives 45 fps, 2048 gives 56 and 4096 gives 60.
		if(SystemInfo.systemMemorySize<=1800){targetFrameRate_of_PC=45;}
		else if(SystemInfo.systemMemorySize<=2655){targetFrameRate_of_PC=56;}
		else{targetFrameRate_of_PC=60;}
		Application.targetFrameRate=targetFrameRate_of_PC;
	}

	/// <summary>
	/// Starts at 45 but is replaced in Awake by machine_capability_optimize.
	/// </summary>
	public static int targetFrameRate_of_PC=45;

	public static bool unshow_zhifubao_info=false;


	//判断设备机器的大小
	private float get_SpaceOfDevice(){
		try{
			
			// A null current activity, or any exception from the Java bridge, yields the 5.0
			// default.
			AndroidJavaObject currentActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
			if(currentActivity==null){
				return 5.0f;
			}
			
			AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.plug_functions_for_android");
			// The plugin returns a double, which is narrowed to float here.
			float return_data=(float)unityHelper.CallStatic<double>("getScreenSizeOfDevice",currentActivity);
			return return_data;
		}
		catch{
			return 5.0f;
		}
		
		
	}
	
	
	private void load_pay_data(){
		System.Random rondom=new System.Random();
		int random_number=rondom.Next(0,9);
		// The default has the same 25-character layout as a saved record, so a first run passes
		// the length and prefix checks.
		string my_data=PlayerPrefs.GetString("data2",machine_id+"0000100000"+random_number+"c");
		string check=string.Empty;
		// Only a 25-character record whose first 13 characters equal machine_id is kept. Otherwise
		// data2 is reset, and the local copy is replaced with defaults carrying a 7 and a d, so a
		// record from another device loads as no purchases.
		if(my_data.Length==25){
			check=my_data.Substring(0,13);
			if(check!=machine_id){
				reset_default_keys();
				my_data=machine_id+"00001000007d";
			}
		}
		else{
			reset_default_keys();
			my_data=machine_id+"00001000007d";
		}
		
		// Characters 13–22 are the purchase flags. For example, "0000100000" leaves every rugged
		// flag false, only money_bought_garage[0] true and use_garage_ahead at 0, overriding the
		// field initializers.
		string money_bought_data=my_data.Substring(13,10);
		use_garage_rugged_1_F=money_bought_data.Substring(0,1)=="1"?true:false;
		use_garage_rugged_2_F=money_bought_data.Substring(1,1)=="1"?true:false;
		use_garage_rugged_3_F=money_bought_data.Substring(2,1)=="1"?true:false;
		use_garage_rugged_4_F=money_bought_data.Substring(3,1)=="1"?true:false;

		money_bought_garage[0]=money_bought_data.Substring(4,1)=="1"?true:false;
		money_bought_garage[1]=money_bought_data.Substring(5,1)=="1"?true:false;
		money_bought_garage[2]=money_bought_data.Substring(6,1)=="1"?true:false;
		money_bought_garage[3]=money_bought_data.Substring(7,1)=="1"?true:false;
		money_bought_garage[4]=money_bought_data.Substring(8,1)=="1"?true:false;

		// A non-digit at this position makes int.Parse throw.
		use_garage_ahead=int.Parse(money_bought_data.Substring(9,1));
	}
	
	//取得设备号
	private string make_manual_buy_id(){
		// Returns three characters. An identifier longer than 4 gives the three characters before
		// its last one (…9f3a gives "9f3"). Otherwise the last three memory digits are used, or
		// ZZ1 if memory has fewer digits. Any exception gives ZZ2.
		try{
			string id=SystemInfo.deviceUniqueIdentifier.ToString();
			string mem=SystemInfo.systemMemorySize.ToString();
			if(id!=null && id.Length>4){
				id=id.Substring(id.Length-4,3);
			}
			else if(mem.Length>=3){
				id=mem.Substring(mem.Length-3,3);
			}
			else id="ZZ1";
			return id;
		}
		catch{
			return "ZZ2";
		}
	}


	//GAME MENU1 默认的开关
	//检查科技树1
	public static bool misson_1_F=true;
	//检查科技树2
	public static bool misson_2_F=false;
	//检查科技树3
	public static bool misson_3_F=false;
	//检查科技树4
	public static bool misson_4_F=false;
	//检查科技树5
	public static bool misson_5_F=true;
	public static bool misson_6_F_BlackMarketPass=false;
	public static bool misson_6_F_BlackMarketSpecial=false;
	
	//默认的车辆编号
	public static int use_garage_ahead=0;

	public static int user_coin=0;

	/// <summary>
	/// The initial 7 is overwritten from data1 in Awake, where the default data gives 1.
	/// </summary>
	public static int misson_6_F=7;

	/// <summary>
	/// The four rugged flags and money_bought_garage are overwritten by load_pay_data in Awake, so
	/// their initializers matter only before that call.
	/// </summary>
	public static bool use_garage_rugged_1_F=false;
	public static bool use_garage_rugged_2_F=false;
	public static bool use_garage_rugged_3_F=false;
	public static bool use_garage_rugged_4_F=true;
	//用金币购买的装备开关
	public static bool[] money_bought_garage=new bool[5]{true,true,true,true,true};

	public static string manual_buy_id=string.Empty;

	public static string misson_6_F_GoodLevel=string.Empty;
	
	/// <summary>
	/// Kept in step with map_show_misson_single: entry i here is the scene for display label i
	/// there, so both arrays must keep the same order and length.
	/// </summary>
	public static string[] map_misson_single=new string[7]{
		"level_1",
		"level_2",
		"level_3",
		"level_4",
		"level_5",
		"level_6N",
		"level_6H"
	};

	public static string[] map_show_misson_single=new string[7]{
		"第一关",
		"第二关",
		"第三关",
		"第四关",
		"第五关",
		"第六关(标准)",
		"第六关(困难)"
	};
	//============================================
	
	public static string[] map_vs=new string[4]{
		"vs_map1",
		"vs_map2",
		"vs_map3",
		"vs_map4"
	};
	
	/// <summary>
	/// Display labels that match map_vs by index.
	/// </summary>
	public static string[] map_show_vs=new string[4]{
		"微型军营(小)",
		"废弃工厂(中)",
		"绿色平原(中)",
		"坦克基地(大)"
	};

	public static int query_time=0;

	public static int editer_number=2;


	public static string player_name="小瓶盖";

	public static bool have_ads_come=false;

	public static bool unshow_zhifubao_info_doit=true;

	public static string confirmed_team_number="1";


	//buff属性

	public const float give_me_TNManager_SyncRate=0.95f;

	public const float give_me_TNManager_SyncRate_Buff=0.75f;

	public const float sync_maxMoveDistance=3.0f;
	
	public const float sync_maxPositionError=10.0f;

	public const int invincible_need_time=12;

	public const float gravity_canRoll_tilt=75.0f;

	public const int tank_birth_delay_time=5;

	public const int revive_delay_time=5;

	public const float tank_ref_recentlynumber=6.0f;

	public const float tank_ref_rotation=23.0f;

	public static float strength_broken_ref=30.0f;

	public const int bullet_ref_fixSpeed=10;

	public const float rolling_ref_torqueSpeed=1.3f;

	public const float rolling_ref_torqueSpeed_Buff=1.3f;

	public const float controlling_ref_force=3.0f;

	public static float steer_ref_scale=17.0f;


	public static float nuke_detonation_time=3.0f;

	public const float nuke_detonation_distance=1.5f;

	//每天局数
	public static bool tell_server_today_play_nummber=false;
	

	//游戏中的数据值
	public static float watcher_left_phase=3.0f;

	public static float boom_interval_time=1.5f;
	
	public const int team_vs_lockOn_distance=150;
	
	public const int lockOn_where_to_be_seen=3;
	
	public const int lockOn_limit_distance=20;
	
	public const float view_lockOn_tilt_from_me=-0.14f;
	
	public const float give_me_chance_distance=2.15f;


	
	public const float face_to_lockOn=0.12f;

	public const int vs_player_max=8;

	public const int supply_box_interval=170;

	public static int editor_distance_nuber=170;

	public const float give_small_camera_time=1.0f;

	public const int loop_search_player=1;
	
	/// <summary>
	/// Each row holds a label followed by two numbers stored as strings, so readers must parse
	/// them.
	/// </summary>
	public static string[,] crazy_lockOn_weapon={
		{"玩家直射炮弹","10","6.4"},
		{"玩家手榴弹","10","6.5"},
		{"敌人手榴弹","20","5"},
	};
	//crazy 的设备类型
	public static int crazy_lockOn_type_male=1;
	public static int crazy_lockOn_type_female=1;
	//私人储备
	public static int crazy_lockOn_limit_c=-100;
	public static int crazy_lockOn_limit_s=-100;
	public static int crazy_lockOn_limit_b=-100;

	public static string[,] crazy_lockOn_unit={
		{"0灰熊1","10","7","6","-0.8","4"},
		{"1灰熊2","20","7","6","-0.8","4"},
		{"2灰熊3","50","7","6","-0.8","3"},

		{"3鼠式1","50","21","6","-0.8","4"},
		{"4鼠式2","50","21","6","-0.8","4"},
		{"5鼠式3","50","21","6","-0.8","4"},
	};

	public static float[,] battle_fire_feed={
		{10.0f,5.0f},
		{20.0f,4.0f},
		{50.0f,3.0f}

	};

	//对战模式与联机
	public static bool VS_mode=false;
	public static string type_string="1";
	public static string host_select_level=string.Empty;
	public static float game_time_in_minute=15f;
	public static bool is_use_mine=false;
	public static bool is_use_rediclous_grenade=false;
	public static bool is_single_in_net=false;
	public static bool is_press_quit_button=false;
	public static bool use_gameSceneController=false;
	public static bool show_ip_position=false;
	public static bool is_share_func_1x4bth=false;
	public static bool is_share_func_ads=false;
	public static bool is_share_friends=true;
	public static bool json_can_god_mode=true;
	public static bool json_join_tianMao_website=false;

	//玩家坦克
	public static int base_HP=150;
	public static int base_life=3;
	public static bool extra_life=false;
	public static int aim=1;
	public static bool key_shoot=false;
	public static bool has_crosshair=false;
	public static bool turn_by_direction=false;
	public static bool yangjingdu=false;
	public static int passed_stage_HP=-100;
	public static int passed_stage_life=-100;
	public static int passed_stage_bullet_type=-100;

	//跟随相机
	public static float camera_height=12.0f;
	public static float camera_distance=15.0f;
	public static float camera_lookat_height=1.5f;
	public static float camera_rotation_damping=3.0f;
}
