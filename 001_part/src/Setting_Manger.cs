/*
 * Binds the toggles of a settings panel to static flags in SET_arg. Awake sets each toggle's
 * starting state from the flags, the toggle callbacks write changes back, and quit_setting saves
 * the flags and applies them. The pairs c11/c12 and c31/c32 act as two-way choices, and the
 * background-sound toggle also starts or stops the shared music AudioSource directly.
 */
using UnityEngine;

public class Setting_Manger : MonoBehaviour {

	private UIToggle c11;
	private UIToggle c12;
	//
	private UIToggle c31;
	private UIToggle c32;
	//
	private UIToggle box_vi;
	private UIToggle bg_yin;
	private UIToggle fight_yin;

	private AudioSource music_menu;

	public bool create_controll = true;

	void Awake(){
		//
		music_menu=GameObject.Find ("/NET_Manager/Music_Manger").GetComponent<AudioSource>();
		c11=transform.FindChild ("Checkbox_control11").GetComponent<UIToggle> ();
		c12=transform.FindChild ("Checkbox_control12").GetComponent<UIToggle> ();
		c31=transform.FindChild ("Checkbox_control31").GetComponent<UIToggle> ();
		c32=transform.FindChild ("Checkbox_control32").GetComponent<UIToggle> ();
		box_vi=transform.FindChild ("Checkbox vibrate").GetComponent<UIToggle> ();
		bg_yin = transform.FindChild ("Checkbox bg yinliang").GetComponent<UIToggle>();
		fight_yin = transform.FindChild ("Checkbox fight yinliang").GetComponent<UIToggle>();
		//
		if (SET_arg.yangjingdu) {
			c11.startsActive=true;
			c11.transform.GetComponent<BoxCollider>().enabled=false;
			c12.transform.GetComponent<BoxCollider>().enabled=false;
		} else if (SET_arg.misson_4_F) {
			c12.startsActive=true;
		} else {
			c11.startsActive=true;
		}
		//
		if (SET_arg.misson_5_F) {
			c31.startsActive=true;
		} else {
			c32.startsActive=true;
		}
		//
		box_vi.startsActive = SET_arg.misson_1_F;
		//
		bg_yin.startsActive = !SET_arg.misson_2_F;
		//
		fight_yin.startsActive = !SET_arg.misson_3_F;
	}

	
	/// <summary>
	/// Reads only c11: c11 on means misson_4_F is false, and any other state means c12 was chosen.
	/// </summary>
	public void control_way_change(){
		if (c11.value) {
			SET_arg.misson_4_F=false;
		} else {
			SET_arg.misson_4_F=true;
		}
	}

	public void back_way_chang(){
		if (c31.value) {
			SET_arg.misson_5_F=true;
		} else {
			SET_arg.misson_5_F=false;
		}
	}

	public void set1_vibrate(){
		SET_arg.misson_1_F = box_vi.value;
	}

	public void set1_bg_yinliang(){
		SET_arg.misson_2_F = !bg_yin.value;
		if (SET_arg.misson_2_F) {
			music_menu.Stop();
		} else {
			if(!music_menu.isPlaying)
				music_menu.Play();
		}
	}

	public void set1_fight_yinliang(){
		SET_arg.misson_3_F = !fight_yin.value;
	}

	/// <summary>
	/// Saves the settings first. In a game (create_controll true) it switches the local player's
	/// camera mode using misson_4_F; on the main menu it refreshes the mute button on the main
	/// camera instead. Then it hides the panel.
	/// </summary>
	public void quit_setting(){
		//
		SET_arg.save_set_info_data();
		//
		if (create_controll) {
			Player_control.local_player.Camera_mode_switch(SET_arg.misson_4_F);
		}else{
			GameObject.Find ("/Main Camera").GetComponent<Menu1_START_button>().refresh_main_page_mute_button();
		}
		//
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Packs the seven values as "vibrate-bg-fight-control-back-coin-level" under the key "data1";
	/// for example, "1-0-0-1-1-250-3".
	/// </summary>
	private void save_set_info_data(){
		//
		string[] data = new string[7];
		data [0] = SET_arg.misson_1_F ? "1" : "0";
		data [1] = SET_arg.misson_2_F ? "1" : "0";
		data [2] = SET_arg.misson_3_F ? "1" : "0";
		data [3] = SET_arg.misson_4_F ? "1" : "0";
		data [4] = SET_arg.misson_5_F ? "1" : "0";
		data [5] = SET_arg.user_coin.ToString ();
		data [6] = SET_arg.misson_6_F.ToString ();
		//
		string d1 = data [0] + "-" + data [1] + "-" + data [2] + "-" + data [3] + "-" + data [4] + "-" + data[5] + "-" + data [6];
		PlayerPrefs.SetString ("data1", d1);

	}
}
