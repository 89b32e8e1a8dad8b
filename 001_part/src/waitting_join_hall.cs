/*
 * Runs the waiting room shown after connecting. It redraws the player list on every other
 * one-second tick, lets the host pick a level from a dropdown and start, and mirrors those choices
 * to the other players through RFCs. The host sees its IP details and broadcasts a saved flag that
 * switches which IP panel everyone shows. Clients get a disabled dropdown and no start button. The
 * chosen level index, yyy, links Popup_list_change_level to host_start_game.
 */
using System.Collections.Generic;
using UnityEngine;
using TNet;
using System.Collections;


public class waitting_join_hall : TNBehaviour {

	//
	public GameObject label_show;
	//
	private TNet.List<TNet.Player>[] connections;

	private GameObject button_container;
	private ArrayList player_show_str;
	private GameObject dropList;
	//
	private UIPanel loadding_p;

	public GameObject hidden_ip_ui;
	public GameObject show_ip_ui;

	private GameObject every_button;

	private float button_height;


	void Awake () {
		//
		button_container = GameObject.FindGameObjectWithTag ("Respawn");
		loadding_p = GameObject.Find ("/UI Root/Panel_loadding").GetComponent<UIPanel> ();
		loadding_p.alpha = 0f;

		//
		DrawPlayersList ();
		//
		dropList = GameObject.Find ("/UI Root/Panel/Level_Popup List");

		// Only the first misson_6_F entries are offered; for example, misson_6_F = 3 adds indices
		// 0 to 2.
		for (int i = 0; i < SET_arg.map_show_misson_single.Length; i++) {
			if(i+1<=SET_arg.misson_6_F)
				dropList.GetComponent<UIPopupList>().items.Add(SET_arg.map_show_misson_single[i]);
		}

		//
		if (TNManager.isHosting) {
			//
			string ip_section=TNet.Tools.localAddress.ToString().Substring(0,3);

			// Compares only the first three characters of the local address; any address not
			// starting with "192" or "127" shows the mobile-data warning unless show_ip_position
			// is set.
			if(ip_section!="192" && ip_section!="127" && !SET_arg.show_ip_position){
					GameObject.Find ("/UI Root/Panel/message_ip_warning").GetComponent<UILabel>().text="您的手机 '移动数据' 处于打开状态，将导致联机不稳定，建议退出本游戏，关闭移动数据，重新进入";
			}

			GameObject.Find ("/UI Root/Panel/message_ip").GetComponent<UILabel>().text="你是主机，IP地址： "+TNet.Tools.localAddress.ToString();
				//
			GameObject.Find ("/UI Root/Panel/message2").GetComponent<UILabel>().text="如果好友看不到你建立的游戏，可以告诉好友你的IP地址（右上角）。好友可以手动加入。";
			//
			tno.Send ("net_vip_card", TNet.Target.AllSaved, new object[]{SET_arg.use_garage_rugged_4_F});

		}else{
			//
			dropList.GetComponent<BoxCollider>().enabled=false;
			GameObject.Find ("/UI Root/Panel/Button_start_game").SetActive(false);
			GameObject.Find ("/UI Root/Panel/Button_quit/Label").GetComponent<UILabel>().text="退出";
		}
	}
	void Update() {
		if (Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 2 == 0) {
			//print something ...
			DrawPlayersList ();
		}
	}
	//0
	private void DrawPlayersList() {

		//delete
		for (int i = 0; i < button_container.transform.childCount; i++) {
			GameObject dynamic_button=((Transform)button_container.transform.GetChild(i)).gameObject;
			Destroy(dynamic_button);
		}
		//
		player_show_str = new ArrayList();
		// add host first
		if(TNManager.isHosting) {
			player_show_str.Add("1  主机：  "+ TNManager.player.name);
		}else {
			player_show_str.Add("1  玩家：  "+ TNManager.player.name);
		}
		//
		TNet.Player[] players = TNManager.players.ToArray ();
		for (int p = 0; p < players.Length; p++) {
			if(players[p].id==TNManager.hostID){
				player_show_str.Add((p+2)+"  主机：  "+players[p].name);
			}else{
				player_show_str.Add((p+2)+"  玩家：  "+players[p].name);
			}
		}
		//
		for (int i = 0; i < player_show_str.Count; i++) {
			every_button = NGUITools.AddChild(button_container, label_show);
			button_height = 370 - i * 100;
			every_button.transform.localPosition=new Vector3(220,button_height,0);
			//
			if((i==0)&&(player_show_str.Count>1)){
				every_button.transform.GetComponent<UISprite>().color=Color.green;
			}
			every_button.transform.FindChild("Label").GetComponent<UILabel>().text=player_show_str[i].ToString();
		}
	}
	//
	public void host_and_player_quit() {
		//
		TNManager.Disconnect();
		if (TNManager.isHosting) {
			TNServerInstance.Stop("server.dat");
		}
		Application.LoadLevel ("Menu2_game_hall");
	}
	//
	public void host_start_game() {
		//

		tno.Send("everyone_enter_loadding",TNet.Target.All,new object[]{});

		//
		TNManager.CloseChannel ();
		//
		TNServerInstance.MakePrivate ();
		//
		TNManager.LoadLevel (SET_arg.map_misson_single [yyy]);
	}
	//
	int yyy=-1;
	/// <summary>
	/// Acts only on the host. It finds the display name that matches the selected value, stores the
	/// name and its index, and sends the name to the other players as a saved call so that late
	/// joiners see the current choice.
	/// </summary>
	public void Popup_list_change_level() {
		//
		if(!TNManager.isHosting) {
			//
			return;
		}
		//
		string value = UIPopupList.current.value;
		//
		for(int i=0;i<SET_arg.map_show_misson_single.Length;i++){
			//
			if(value==SET_arg.map_show_misson_single[i]){
				SET_arg.host_select_level=SET_arg.map_show_misson_single[i];
				yyy=i;
				//
				tno.Send("host_changed_level",TNet.Target.OthersSaved,new object[]{SET_arg.map_show_misson_single[i]});

			}
		}
	}

	/// <summary>
	/// On clients, sets the dropdown to the level the host picked.
	/// </summary>
	[RFC] private void host_changed_level(string doo) {
		dropList.GetComponent<UIPopupList> ().value = doo;
	}
	//
	[RFC] private void everyone_enter_loadding() {
		//
		loadding_p.alpha = 1f;
	}

	/// <summary>
	/// A true value shows show_ip_ui, and a false value shows hidden_ip_ui.
	/// </summary>
	[RFC] private void net_vip_card(bool too) {

		//
		if(too){
			show_ip_ui.SetActive(true);
			hidden_ip_ui.SetActive(false);
		}else{
			show_ip_ui.SetActive(false);
			hidden_ip_ui.SetActive(true);
		}
	}
}
