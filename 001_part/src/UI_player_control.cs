/*
 * Drives the in-game HUD. Start finds panels and labels by scene path, hides the quit dialog, and
 * schedules two things after state_show_time seconds: removal of the intro panel and the switch to
 * the camera mode. It also starts a ping loop after a random delay. Update refreshes the clock,
 * battery and online count on one-second ticks whose stamp is a multiple of 10. Each quit path
 * disconnects and stops the local server when this client hosts it.
 */
using UnityEngine;
using System.Collections;
using TNet;

public class UI_player_control : MonoBehaviour {

	//related to net
	private GameObject Panel_ask_quit;
	private GameObject Panel_first_show;
	private GameObject Panel_tell_story;//ok
	//quit msg
	public GameObject blood_pre; //ok
	public GameObject set_page;
	public GameObject panel_quit_msg;

	//
	public Transform CD_straigt;
	public Transform CD_shou_lei;
	public Transform CD_put_mine;


	//
	public float state_show_time = 12f;

	//
	private BatteryAndTime Battery_Time_S;
	//related to time
	private GameObject label_time_GO;
	private UILabel label_time;//ok
	//and battery
	private UILabel Label_ping;
	private UILabel Label_battery;
	//
	private UISlider Slider_HP;
	//
	private UILabel label_player_num;

	private string info;
	private int ping_time;

	// Use this for initialization
	void Start () {
		//
		info = string.Empty;
		//
		Invoke ("show_joystickbar_after_stage_show", state_show_time);
		//
		Panel_ask_quit = GameObject.Find ("/UI Root/Panel_ask_quit");
		//close
		Panel_ask_quit.GetComponent<UIPanel> ().alpha = 1;
		Panel_ask_quit.SetActive (false);

		//
		Panel_first_show = GameObject.Find ("/UI Root/Panel_first_show");
		//
		Panel_first_show.GetComponent<UIPanel> ().alpha = 1;

		//delay remove Panel_first_show...
		Invoke("YY_remove_first_show",state_show_time);
		//
		Label_ping = GameObject.Find ("/UI Root/Panel_normal_control/Label_ping").GetComponent<UILabel> ();
		//
		label_time_GO = GameObject.Find ("/UI Root/Panel_normal_control/Panel_battery_time/label_time");
		label_time = label_time_GO.GetComponent<UILabel> ();
		//
		Label_battery = GameObject.Find ("/UI Root/Panel_normal_control/Panel_battery_time/label_battery").GetComponent<UILabel> ();
		//
		Battery_Time_S= GameObject.Find ("/Every_level_have_me").GetComponent<BatteryAndTime> ();

		//
		label_player_num = GameObject.Find ("/UI Root/Panel_normal_control/Label_player_num").GetComponent<UILabel> ();
		//
		GameObject.Find ("/UI Root/Panel_normal_control/Label_player_name").GetComponent<UILabel> ().text = TNManager.playerName;

		//
		if (!SET_arg.use_garage_rugged_2_F) {
			//TNT
			GameObject.Find ("/UI Root/Panel_normal_control/Panel_blood/Sprite_TNT").SetActive(false);
		}

		//
		System.Random aa = new System.Random ();
		// Next(0, 11) returns 0 to 10, so the ping loop starts 8 to 18 seconds after Start.
		Invoke ("Ping_Coroutine", 8 + aa.Next (0, 11));
	}

	void Update() {
		//1
		if (Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 10 == 0) {
			//
			label_time.text = Battery_Time_S.timeText;
			//
			Label_battery.text = Battery_Time_S.batteryText == "-1" ? "/" : Battery_Time_S.batteryText;
			//
			label_player_num.text = "在线:"+(TNManager.players.Count+1)+"人";
		}
	}

	//
	public void B_player_quit_game() {
		//
		Panel_ask_quit.SetActive(true);
	}

	public void B_true_quit() {

		panel_quit_msg.SetActive (true);

		// The quit message appears first, and the disconnect follows 0.5 seconds later in
		// B_true_quit1.
		Invoke ("B_true_quit1", 0.5f);

	}
	private void B_true_quit1(){
		//

		TNManager.Disconnect();
		if (TNManager.isHosting) {
			TNServerInstance.Stop("server.dat");
		}
	}
	
	public void B_false_quit() {
		//
		Panel_ask_quit.SetActive (false);
	}

	public void B_quit_goto_pay() {
		//
		SET_arg.use_gameSceneController = true;
		//
		TNManager.Disconnect();
		if (TNManager.isHosting) {
			TNServerInstance.Stop("server.dat");
		}
	}

	/// <summary>
	/// Sets is_press_quit_button, disconnects, swaps the quit button for a message label, and quits
	/// the app after 2.5 seconds.
	/// </summary>
	public void B_fully_quit() {
		//
		SET_arg.is_press_quit_button=true;
		//
		TNManager.Disconnect();
		if (TNManager.isHosting) {
			TNServerInstance.Stop("server.dat");
		}
		//
		GameObject.Find ("/UI Root/Panel_ask_quit/Button_fully_quit").SetActive (false);
		GameObject.Find ("/UI Root/Panel_ask_quit/Label_quit_Msg").GetComponent<UILabel>().enabled=true;

		Invoke ("quit_app", 2.5f);

	}

	public void quit_app(){
		//quit
		Application.Quit();
	}
	//
	void YY_remove_first_show() {
		//
		Panel_first_show.SetActive (false);
	}

	//
	void show_joystickbar_after_stage_show() {
		//
		Player_control.local_player.Camera_mode_switch (Player_control.local_player.TMode_touch_control);
	}

	//
	public void Donot_show_easytouch() {
		// If no /EasyTouch object exists, Find returns null and the resulting exception is
		// swallowed.
		try{
			GameObject.Find ("/EasyTouch").SetActive(false);
		}catch{
		}
	}

	public void B_show_set_page() {
		//
		set_page.SetActive (true);
		//
		try{
			// Clears bx on the joystick while the settings page is open; a missing joystick is
			// ignored the same way.
			GameObject.Find ("/EasyTouch/joystick_a").GetComponent<EasyJoystick> ().bx = false;
		}catch{

		}
	}

	public void B_vs_finshed_quit() {
		//
		TNManager.Disconnect();
		if (TNManager.isHosting) {
			TNServerInstance.Stop("server.dat");
		}
	}

	//
	void Ping_Coroutine(){
		//
		StartCoroutine ("Ping_Server");
	}

	//
	System.Collections.IEnumerator Ping_Server(){
		//
		while (true) {
			//ping server
			ping_time=TNManager.isHosting? 0 : TNManager.ping;
			//
			if(ping_time<119){
				info = string.Empty;
			}else if(ping_time<360){
				info = "(网络略卡，请找个信号好的位置，继续游戏)";
			}else{
				info="(延迟极高!请尝试用热点方式联机或换人做主机)";
			}
			
			Label_ping.text="Ping: "+ping_time+info;

			yield return new WaitForSeconds(25);
		}
	}

}
