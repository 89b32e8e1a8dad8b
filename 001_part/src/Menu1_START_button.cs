/*
 * Drives the main menu. Set_object finds the shared music manager and mute button, syncs their
 * state with SET_arg.misson_2_F, and resets the per-session mode flags. Button handlers open
 * panels, load hall scenes or start a local TNet server for single play. They also cycle the
 * player name, run a timed share sequence that may award coins, and slide and fade the hidden
 * button wheel using chained Invoke calls. is_menu_ready serializes wheel toggles.
 */
using UnityEngine;


public class Menu1_START_button : MonoBehaviour {

	public GameObject Load_ding;
	public Transform destination0;
	public GameObject Warning_panel;
	public GameObject New_tag;
	public GameObject New_tag2;
	public GameObject Quit_panel;

	private UISprite sprite_for_sound;
	private UIButton button_of_mute;
	private GameObject GObj_Net_Manager;
	public GameObject setting_panel;
	public GameObject panel_of_gift;
	public GameObject Panel_help_guide;
	public GameObject X_shade_of_guide;
	public GameObject Tips_panel;
	public GameObject gift_get_panel;
	public GameObject click_let_up;
	public GameObject gift_money;
	public Transform name_of_player;
	public GameObject copy_WX_hao;
	public GameObject Text1;
	public GameObject Text2;
	public GameObject Text3;
	public Transform Name_ChangeBtn;
	private Music_Manger_Main back_ground_music;
	public GameObject Contact_us_right_now;
	public GameObject Ye_panel;
	public GameObject show_page;
	public GameObject SID;
	public GameObject _44club;
	public GameObject QQ2018;
	public Transform level_there;
	public GameObject get_broken_doors;
	public GameObject Buy_feidao;
	public Transform luo_pan;
	public Transform main_buttons_node;
	/// <summary>
	/// The TCP port for the local server: B_play_single passes it to TNServerInstance.Start and
	/// uses it in the localhost connect address, so both uses must stay equal.
	/// </summary>
	private int server_tag = 5127;
	/// <summary>
	/// B_change_name cycles through these names in order and wraps from the last back to the first;
	/// element 0 is also the default used when the label is empty.
	/// </summary>
	private string[] name_array = new string[]{"小瓶盖","麦芽糖乀","灰车党@","决战￡东方","超能-ADC","完治.丿一心","吃瓜群众","Mad Dog","Run『Exo』","帅到没朋友"," B丶<T>_皇宫","こ薄荷′绿","叶￡","荣誉的标志"," 丶蒙多医生"," 寒冰射手〆"," 丶麦林炮手 "," 丶酒桶丶"," 祖安狂人 "," 布隆大神","篮球の神","王二爷","编号：001","编号：007","编号：008","编号：9527","-难以启齿。/","羙迓。","独孤战魂","国防部长","返航","爱到失控@","轻狂、书生づ゛","暗里着迷！","紫禁城°","〆锦衣卫〆","~HeYの鉄鎷","我是将军丶","独行→客","妞丶给爷站住","慢热\\\\","负2代","画心","絕命窒息","血瞳物语","挥手寒暄","空岛空心","情比金坚i","黑色面具","果冻先森","冰蓝の心","黑夜〆白天","Crazy. 疯狂","爱の禁区","亲密老友","至尊无上","心清如水°","完美N+1","-资本家°","坦克营长°","-总指挥°","-炮兵队员°","SWAT","FBI","POLICE","Just for you","骑猪去兜风","日暮途穷","一年1轮回。","≮淡忘过去≯","五行缺钱","侏罗纪的野草","_ 忏 悔╮","洪荒少女~","ヾ淺色年華","黑鹰站队","最佳搭档","浅笑心柔","英雄人物","十面埋伏-","甜言蜜语！","冰河丶时代","视而不见。","马乱兵荒","betray【背叛】","▷ㄣ晚夏","Wait <等待>","Sh1t","-阿建-"};
	/// <summary>
	/// The distance luo_pan moves on each 0.035-second step of the slide animations.
	/// </summary>
	private float whee_speed = 10.0f;
	/// <summary>
	/// Set to false while a wheel toggle animates, and set true again 3.1 seconds later by
	/// make_luo_pan_ok.
	/// </summary>
	private bool is_menu_ready = true;

	void Start () {
		Set_object ();
	}

	void Set_object()
	{
		sprite_for_sound = GameObject.Find ("/UI Root/Button_audio").GetComponent<UISprite> ();
		button_of_mute = sprite_for_sound.gameObject.GetComponent<UIButton> ();
		back_ground_music = GameObject.Find ("/NET_Manager/Music_Manger").GetComponent<Music_Manger_Main> ();
		GObj_Net_Manager = GameObject.Find("/NET_Manager");


		// misson_2_F true means muted: the button shows sound2 and the music stops, otherwise it
		// shows sound1 and the music starts if it is not already playing.
		if (SET_arg.misson_2_F == true) {
			sprite_for_sound.spriteName = "sound2";
			button_of_mute.normalSprite = "sound2";
			if (back_ground_music.GetComponent<AudioSource>().isPlaying) {
				back_ground_music.stop_music();	
			}
		}else{
			sprite_for_sound.spriteName = "sound1";
			button_of_mute.normalSprite = "sound1";
			if(!back_ground_music.GetComponent<AudioSource>().isPlaying)
			{
				back_ground_music.play_music();
			}
		}
		// These flags are reset each time the menu opens, so a mode chosen earlier (single, VS,
		// share) does not carry into the next choice.
		SET_arg.is_share_func_1x4bth = false;
		SET_arg.is_share_func_ads = false;
		SET_arg.is_share_friends = true;
		SET_arg.is_single_in_net = false;
		SET_arg.VS_mode = false;

		name_of_player.GetComponent<UILabel>().text = "[u]" + SET_arg.player_name + "[/u]";


		// Time.time counts from application start, so this choice runs only when the menu opens
		// within the first 14 seconds. It shows _44club at 1800 MB of system memory or less, shows
		// SID above that up to 2655 MB, and touches neither above 2655.
		if (Time.time < 14) {
			if(SystemInfo.systemMemorySize<=1800){
				_44club.SetActive(true);
				SID.SetActive(false);
			}else if(1800<SystemInfo.systemMemorySize && SystemInfo.systemMemorySize<=2655){
				SID.SetActive(true);
				_44club.SetActive(false);
		   }
		}




		gift_money.SetActive (true);
		New_tag2.SetActive (true);
		New_tag.SetActive (false);





	}


	void Update()
	{
		// Escape (the Android back key) opens the same quit sequence as the quit button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			B_Quit_app();
		}

	}

	//click start 1
	public void B_play_on_NET()
	{
		show_loadding_info();
		Application.LoadLevel ("Menu2_game_hall");
	
	}

	//click start 2
	public void B_play_single()
	{
		show_loadding_info();
		SET_arg.is_single_in_net = true;

		// The int overload of Random.Range excludes its maximum, so the UDP port falls in 10000 to
		// 39999.
		int port = Random.Range (10000, 40000);
		TNUdpLobbyClient lc = GObj_Net_Manager.GetComponent<TNUdpLobbyClient>();
		// Without a TNUdpLobbyClient on the manager, 0 is passed as the lobby port.
		int lobbyLink  = (lc != null) ? lc.remotePort : 0;
		
		TNServerInstance.Start(server_tag, port, lobbyLink , "server.dat");
		TNServerInstance.serverName = "3-2";
		// Connects this client to the server just started on the same machine.
		TNManager.Connect("127.0.0.1:" + server_tag);

	}

	//quit app
	public void B_Quit_app()
	{
		// Music stops at once and the application quits after 1 second, so the quit panel is
		// visible briefly.
		Quit_panel.SetActive(true);
		back_ground_music.stop_music();
		Invoke("quit_right_now",1.0f);
	}

	void quit_right_now()
	{
		Application.Quit(); 
	}

	public void B_is_Music_mute ()
	{
		// Flips the global mute flag and then applies it to the button sprite and the music, so
		// the icon always matches the new state.
		SET_arg.misson_2_F = !SET_arg.misson_2_F;
		if(SET_arg.misson_2_F == true)
		{
			sprite_for_sound.spriteName = "sound2";
			button_of_mute.normalSprite = "sound2";
			back_ground_music.stop_music();
		}else{
			sprite_for_sound.spriteName = "sound1";
			button_of_mute.normalSprite = "sound1";
			back_ground_music.play_music();
		}
	
	}


	//load VS
	public void B_load_VS_mode ()
	{
		show_loadding_info();
		Application.LoadLevel ("Menu2_VS_game_hall");

	}


	//show setting
	public void Show_setting_page()
	{setting_panel.SetActive (true);
	
	}

	public void B_net_help()
	{panel_of_gift.SetActive (true);
	}

	public void B_quit_net_help()
	{panel_of_gift.SetActive (false);
	}

	public void B_goto_garage()
	{
		Panel_help_guide.SetActive (true);
		// The panel is activated before refresh_garage runs, so the refresh acts on a visible
		// panel.
		transform.GetComponent<garage_control>().refresh_garage();
	}

	public void B_goto_stone()
	{
		X_shade_of_guide.SetActive (true);
		transform.GetComponent<stone_control>().refresh_stone();
	}

	public void B_down_load()
	{
		Tips_panel.SetActive (true);
	}

	public void B_down_load_out()
	{
		Tips_panel.SetActive (false);
	}

	public void B_goto_Blog()
	{
		Application.OpenURL("http://blog.game-studio.example/");
	}

	public void B_exit_warning_panel()
	{
		Warning_panel.SetActive (false);
	}

	public void B_contact_us()
	{
		Contact_us_right_now.SetActive(true);
	}

	public void B_contact_us_out()
	{
		Contact_us_right_now.SetActive(false);
	}


	public void B_quit_no_weixin()
	{
		get_broken_doors.SetActive(false);
	}

	public void Button_vip_cancel()
	{
		get_broken_doors.SetActive(true);
	}

	// After the free coins, goes straight into single player.
	public void short_cut_to_level1()
	{
		// Runs the same path as the single-play button: a loading indicator, a local server and a
		// connect.
		B_play_single ();
	}

	public void B_service_1()
	{
		try 
		{
			// The Android current activity is needed as the context argument for the plugin's
			// copyText call. Any exception, for example off Android, is swallowed, so the
			// confirmation panel simply does not appear.
			AndroidJavaObject _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			if (_currentActivity == null) {return;}   
			AndroidJavaClass _jc = new AndroidJavaClass("net.yiyuangames.tank.plug_functions_for_android");
			_jc.CallStatic("copyText",new object[]{_currentActivity,"game_service_01"});
			copy_WX_hao.SetActive (true); 

		}
		catch
		{
		}
	}

	public void B_service_2()
	{
		try 
		{
			AndroidJavaObject _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			if (_currentActivity == null) {return;}   
			AndroidJavaClass _jc = new AndroidJavaClass("net.yiyuangames.tank.plug_functions_for_android");
			_jc.CallStatic("copyText",new object[]{_currentActivity,"game_service_02"});
			QQ2018.SetActive (true); 
		}
		catch
		{
		}
	}

	void show_loadding_info()
	{
		Load_ding.SetActive (true);
		// The indicator hides itself after 8 seconds even if the scene load has not replaced this
		// menu.
		Invoke ("DoNot_show_loadding_info", 8.0f);
	}

	void DoNot_show_loadding_info()
	{
		Load_ding.SetActive (false);
	}

	public void B_change_name()
	{
		// A label that is not in name_array falls through the loop and is left unchanged. An empty
		// label resets to the default name.
		if (Name_ChangeBtn.GetComponent<UILabel>().text != string.Empty) 
	 {
			for(int i = 0 ; i< name_array.Length ;i++)
			{
				if(Name_ChangeBtn.GetComponent<UILabel>().text == name_array[i])
				{
					// Wraps around: with 92 names, index 91 moves to index 0, and any other index
					// i moves to i + 1.
					if(i != name_array.Length-1){
						Name_ChangeBtn.GetComponent<UILabel>().text = name_array[i+1];
					}else if(i == name_array.Length-1)
					{	Name_ChangeBtn.GetComponent<UILabel>().text = name_array[0];
					}

					// The new name is saved in SET_arg, in PlayerPrefs under "name" and on the
					// TNet player, so it survives restarts and is seen by the network.
					SET_arg.player_name = Name_ChangeBtn.GetComponent<UILabel>().text;
			
					PlayerPrefs.SetString("name",SET_arg.player_name);
					TNManager.player.name = SET_arg.player_name;
					return;
				}
			
			}
		
		}else
		{
			SET_arg.player_name = "小瓶盖";
			Name_ChangeBtn.GetComponent<UILabel>().text = "小瓶盖";
			PlayerPrefs.SetString("name","小瓶盖");
			TNManager.player.name = "小瓶盖";
		}
	}

	public void refresh_main_page_mute_button()
	{
		if (SET_arg.misson_2_F == true) {
			sprite_for_sound.spriteName = "sound2";
			button_of_mute.normalSprite = "sound2";
		}else{
			sprite_for_sound.spriteName = "sound1";
			button_of_mute.normalSprite = "sound1";
		}
	}





	public void B_go_to_share()
	{
		// Whole seconds are measured from a fixed local moment: Ticks are 100 ns units, so
		// dividing by 10,000,000 gives seconds, rounded half away from zero. B_share_quit computes
		// the same value to measure how long the player was away.
		long qian = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(2011,1,1,0,0,0,0)).Ticks;  
		long hou = System.DateTime.Now.Ticks;  
		double ses = (hou-qian) / 10000000.0;  

		int time_sht = (int)System.Math.Round(ses, System.MidpointRounding.AwayFromZero);

		PlayerPrefs.SetInt ("ShareTime", time_sht);

		Ye_panel.SetActive (true);

		// Reveals the three texts and then the page one by one, and calls the Android share at 8.7
		// seconds.
		Invoke("share_stept1",1.3f);
	    Invoke("share_stept2",2.95f);
		Invoke("share_stept3",4.9f);
		Invoke("share_stept4",7.0f);
		Invoke ("share_main_function", 8.7f);
		
	}

	void share_stept1()
	{
		Text1.SetActive (true);
	}

	void share_stept2()
	{
		Text2.SetActive (true);
	}

	void share_stept3()
	{
		Text3.SetActive (true);
	}

	void share_stept4()
	{
		show_page.SetActive (true);
	}

	void share_main_function()
	{
		try 
		{
			AndroidJavaObject _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			if (_currentActivity == null) {return;}   
			AndroidJavaClass _jc = new AndroidJavaClass("net.yiyuangames.tank.plug_functions_for_android");
			// Copies a preset share text to the clipboard, then asks the plugin to open the chat
			// app. Failures are swallowed.
			_jc.CallStatic("copyText",new object[]{_currentActivity,"发现一款好游戏，值得一玩！/:strong/:strong/:strong/:strong/:strong/:strong\n\n******   赤色战车   ******\n\n驾驶自己的坦克袭击日本军营！\n和好友wifi联机跟小日本血战！\n六大闯关关卡，3D游戏界面\n终极BOSS等你来战！/:@@/:@@\n\n******   免费下载↓   ******\nhttp://blog.game-studio.example/download \n"});
			_jc.CallStatic("go_to_weichat",new object[]{_currentActivity});
			}
		catch
		{
		}
	}

	public void B_share_quit()
	{
		show_page.SetActive (false);
		Ye_panel.SetActive (false);

		int time_sht = PlayerPrefs.GetInt ("ShareTime", 0);

		long qian = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(2011,1,1,0,0,0,0)).Ticks;  
		long hou = System.DateTime.Now.Ticks;  
		double ses = (hou-qian) / 10000000.0;  
		
		int time_now = (int)System.Math.Round(ses, System.MidpointRounding.AwayFromZero);
		
		// The difference is an int, so a reward needs 16 to 58 seconds between starting and
		// closing the share. For example, a start at 1000 and a close at 1030 gives 30, which
		// qualifies.
		if ((time_now - time_sht) > 15.2 && (time_now - time_sht) < 58.7) 
		{

			System.Random ran = new System.Random();
			
			// Next(1, 11) returns 1 to 10, so 10 coins are awarded with a 7-in-10 chance and 3
			// coins otherwise.
			int RandKey = ran.Next (1,11);
			if(RandKey <=7)
			{
				earn_conin_numbers (10);}
			else{
				earn_conin_numbers (3);}
		}
		

		// The coin display is refreshed even when no reward was given.
		transform.GetComponent<stone_control>().refresh_conin_like_seriously();

	}

	void earn_conin_numbers(int number)
	{
		// The cap is checked before adding, so a balance of 998 can rise to 1008. At 999 or more,
		// nothing is added or saved.
		if (SET_arg.user_coin < 999) {
			SET_arg.user_coin += number;
			SET_arg.save_set_info_data();
		}

	}

	public void B_show_hided_buttons()
	{
		// Ignores taps during the 3.1-second cooldown, so overlapping Invoke chains cannot fight
		// over alpha and position.
		if(is_menu_ready)//開關
		{
			// At alpha 0 the wheel slides left and the buttons fade in 0.9 seconds later.
			// Otherwise they fade out first and the wheel slides right after 0.3 seconds.
			if(main_buttons_node.GetComponent<UIPanel>().alpha == 0)
			{//show others
				main_button_control0 ();
				Invoke("hide_buttons_control0",0.9f);
			}else{//hide others
				hide_buttons_control1 ();
				Invoke("main_button_control1",0.3f);
			}

			// The click sound plays only when not muted, following the same flag as the music.
			if(SET_arg.misson_2_F == false)
			{transform.FindChild("for_sound").GetComponent<AudioSource>().Play();}

			is_menu_ready = false;
			Invoke("make_luo_pan_ok",3.1f);//cooling
		}
	}

		/// <summary>
		/// Raises alpha by 0.1 every 0.035 seconds until it reaches 1, which takes about 10 steps.
		/// </summary>
		void hide_buttons_control0()
		{if(main_buttons_node.GetComponent<UIPanel>().alpha < 1)
			{
				main_buttons_node.GetComponent<UIPanel>().alpha += 0.1f;
				Invoke("hide_buttons_control0",0.035f);}
		}

		/// <summary>
		/// Lowers alpha by 0.1 every 0.035 seconds until it is no longer above 0.
		/// </summary>
		void hide_buttons_control1()
		{if(main_buttons_node.GetComponent<UIPanel>().alpha > 0)
			{
				main_buttons_node.GetComponent<UIPanel>().alpha -= 0.1f;
				Invoke("hide_buttons_control1",0.035f);}
		}

		void main_button_control0()
		{
		// Moves left by whee_speed per step while x is above -9, so the last step may overshoot by
		// up to 10 units.
		if(luo_pan.localPosition.x > -9)
			{luo_pan.localPosition = new Vector3(luo_pan.localPosition.x- whee_speed,luo_pan.localPosition.y,luo_pan.localPosition.z);
			Invoke("main_button_control0",0.035f);}
		
		}

		void main_button_control1()
		{
		// Moves right by whee_speed per step while x is below 305.
		if(luo_pan.localPosition.x < 305)
			{luo_pan.localPosition = new Vector3(luo_pan.localPosition.x + whee_speed,luo_pan.localPosition.y,luo_pan.localPosition.z);
			Invoke("main_button_control1",0.035f);}
		
		}

		void make_luo_pan_ok()
		{
			is_menu_ready = true;
		}
}
