/*
 * Runs a lobby menu. Once per second, while not connected, it rebuilds a column of server buttons
 * from the lobby client's known servers. It also lets the player host a local server or join one
 * by typing an address. Hosting starts a server instance, names it "<type>-<cap>" so other clients
 * can split that name into a level type and a player cap, and then connects to it over the
 * loopback address. The text field also accepts fixed keywords and five-character codes, which
 * change saved settings in the static SET_arg fields and then quit the app.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;

public class Menu_main_select : MonoBehaviour {

	private UIPanel panel_input_ip;
	private UILabel label_input_ip;
	//
	public GameObject label_demo;
	public GameObject loadding;
	//
	private GameObject button_container;
	private button_onclik_game_hall button_one;
	private GameObject every_button;
	private GameObject net_manger;
	//
	private int server_port = 5127;
	/// <summary>
	/// Holds the player cap shown on server buttons. It keeps the last parsed value across entries
	/// and refreshes, so a server name without "-" shows the previous entry's cap, or "?" if no cap
	/// has been parsed yet.
	/// </summary>
	private string help_name = "?";
	void Start() {
		button_container = GameObject.FindGameObjectWithTag ("Respawn");
		label_input_ip = GameObject.Find ("/UI Root/Scene_game_hall_Panel/IP_Simple Input/Label").GetComponent<UILabel>();
		net_manger = GameObject.Find ("/NET_Manager");
	}
	void Update() {
		// Redraws only on the one-second tick and only while disconnected, so the list stops
		// changing once a connection is made.
		if (Event_clock_with_time._1s_ad && !TNManager.isConnected) {
			DrawServerList ();
			//
		}
	}
	/// <summary>
	/// Removes the old buttons, then adds one button per known server, stacked 200 units apart from
	/// y=450 downward; the third entry (i=2) lands at y=50.
	/// </summary>
	private void DrawServerList() {
		//
		for (int i = 0; i < button_container.transform.childCount; i++) {
			GameObject dyn=((Transform)button_container.transform.GetChild(i)).gameObject;
			if(dyn!=null){
				// Destroy takes effect at the end of the frame, so childCount does not shrink
				// during this loop and every child is visited.
				Destroy(dyn);
			}
		}
		//
		TNet.List<TNet.ServerList.Entry> servers = TNLobbyClient.knownServers.list;

		if(servers.size==0)
			return;
		//
		for(int i = 0; i < servers.size; ++i){
			TNet.ServerList.Entry ser = servers[i];
			//
			string serIP = ser.internalAddress.ToString();
			every_button = NGUITools.AddChild(button_container, label_demo);
			float y = 450 - i * 200;
			every_button.transform.localPosition=new Vector3(600,y,0);
			if(serIP.Substring(0,serIP.Length-5)==TNet.Tools.localAddress.ToString()){
				every_button.transform.FindChild("Label").GetComponent<UILabel>().text="正在关闭的游戏";
				every_button.SetActive(false);
			}else{
				//
				button_one = (button_onclik_game_hall)every_button.gameObject.AddComponent("button_onclik_game_hall");
				//
				button_one.externalAddress=ser.externalAddress.ToString();
				button_one.internalAddress=ser.internalAddress.ToString();
				//
				if(ser.name.Contains("-")){
					// A name such as "2-6" gives level type "2" and cap "6"; a name without "-"
					// leaves level_name at the component's default.
					button_one.level_name=ser.name.Split('-')[0];
					help_name=ser.name.Split('-')[1];
				}
				//
				every_button.transform.FindChild("Label").GetComponent<UILabel>().text=serIP.Substring(0,serIP.Length-5)+" 的游戏  ("+(ser.playerCount)+"/"+(help_name)+"人)";
			}
		}
	}
	/// <summary>
	/// Does nothing while a connection attempt is already running. Otherwise it shows the loading
	/// panel and hides it again after 9 seconds. It starts a server with TCP port 5127, a random
	/// UDP port from 10000 to 39999 (the integer Random.Range excludes its upper bound), and the
	/// lobby's remote port, or 0 when there is no UDP lobby client. It then connects locally.
	/// </summary>
	public void Game_hall_button_creat() {
		//
		if (!TNManager.isTryingToConnect) {
			//
			loadding.SetActive(true);
			Invoke("DoNot_show_wait_panel" , 9f);
			//
			int port=Random.Range(10000,40000);
			//local hosted game
			TNUdpLobbyClient lobby = net_manger. GetComponent<TNUdpLobbyClient> ();
			int iport;
			if (lobby != null) {
				iport = lobby.remotePort;
			} else {
				iport = 0;
			}
			// The server name is set after Start. The first part is the scene type (1 for the game
			// hall, 2 for the VS hall), and the second is the cap: 4 or 6 when
			// use_garage_rugged_4_F is set, otherwise 2.
			TNServerInstance.Start (server_port, port, iport, "server.dat");
			if (Application.loadedLevelName == "Menu2_game_hall") {
				if (SET_arg.use_garage_rugged_4_F) {
					TNServerInstance.serverName = "1-4";
				} else {
					TNServerInstance.serverName = "1-2";
				}
			} else if (Application.loadedLevelName == "Menu2_VS_game_hall") {
				if (SET_arg.use_garage_rugged_4_F) {
					TNServerInstance.serverName = "2-6";
				}else{
					TNServerInstance.serverName = "2-2";
				}
			}
			TNManager.Connect ("127.0.0.1:" + server_port);
		}
	}

	/// <summary>
	/// Cancels any pending connection and stops the local server only when this client hosts it,
	/// then loads the start menu.
	/// </summary>
	public void Game_hall_button_menu() {
		//cancel connect
		if (TNManager.isTryingToConnect) {
			TNManager.Disconnect ();
		}
		//
		if (TNServerInstance.isActive && TNManager.isHosting) {
			TNServerInstance.Stop ("server.dat");
		}
		//exit app
		Application.LoadLevel ("Menu1_START");
	}

	/// <summary>
	/// Ignores empty input and the placeholder text. Keywords are checked first, then
	/// five-character codes, then anything that looks like a dotted address.
	/// </summary>
	public void manual_join_game(){
		//
		string input = label_input_ip.text;
		//
		if (input != "手动输入IP" && input!=string.Empty) {
			//
			if(input=="keymakefirst"){
				//setting data
				PlayerPrefs.SetString("data2",SET_arg.machine_id+"00001000000d");
				SET_arg.misson_6_F=1;
				SET_arg.user_coin=0;
				SET_arg.save_set_info_data();
				//
				Invoke("quit_app",2.0f);
			}else if(input=="keygodmode"){
				//
				SET_arg.misson_6_F=7;
				SET_arg.save_set_info_data();
				//
				Invoke("quit_app",2.0f);
				//
			}else if(input=="keymakeempty"){
				//
				PlayerPrefs.DeleteAll();
				Invoke("quit_app",2.0f);
				//
			}else if(input.Length==5){
				//
				string type=input.Substring(input.Length-1,1);
				string chk=input.Substring(input.Length-5,4);
				//
				string md5_check=Md5Sum(Md5Sum(SET_arg.manual_buy_id));
				//
				switch(type){
					//
				case "0":
					//
					if(chk==md5_check.Substring(2,4)){
						//
						SET_arg.use_garage_rugged_3_F=true;
						SET_arg.save_money_bought_data();
						label_input_ip.text="成功!自动退出后生效";
						//
						Invoke("quit_app",2.5f);
						//
					}else{
						Application.LoadLevel("Menu1_START");
					}
					break;
					//
				case "1":
					//
					if(chk==md5_check.Substring(6,4)){
						//
						SET_arg.money_bought_garage[2]=true;
						SET_arg.money_bought_garage[3]=true;
						SET_arg.money_bought_garage[4]=true;
						SET_arg.use_garage_rugged_2_F=true;
						SET_arg.save_money_bought_data();
						label_input_ip.text="成功!自动退出后生效";
						//
						Invoke("quit_app",2.5f);
						//
					}else{
						Application.LoadLevel("Menu1_START");
					}
					break;
					//
				case "2":
					//
					if(chk==md5_check.Substring(10,4)){
						//
						SET_arg.use_garage_rugged_4_F=true;
						SET_arg.save_money_bought_data();
						label_input_ip.text="成功!自动退出后生效";
						//
						Invoke("quit_app",2.5f);
						//
					}else{
						Application.LoadLevel("Menu1_START");
					}
					break;
					//
				case "3":
					//
					if(chk==md5_check.Substring(14,4)){
						//
						SET_arg.use_garage_rugged_2_F=true;
						SET_arg.use_garage_rugged_3_F=true;
						SET_arg.money_bought_garage[2]=true;
						SET_arg.money_bought_garage[3]=true;
						SET_arg.money_bought_garage[4]=true;
						SET_arg.use_garage_rugged_4_F=true;
						SET_arg.save_money_bought_data();
						label_input_ip.text="成功!自动退出后生效";
						//
						Invoke("quit_app",2.5f);
						//
					}else{
						Application.LoadLevel("Menu1_START");
					}
					break;
					//
				default:
					Application.LoadLevel("Menu1_START");
					break;
				}
				//
			}else if(input.Contains(".")&&input.Split('.').Length==4){
				//
				TNManager.Connect(input);
				if (Application.loadedLevelName == "Menu2_game_hall") {
					SET_arg.type_string = "1";
				} else if (Application.loadedLevelName == "Menu2_VS_game_hall") {
					SET_arg.type_string = "2";
				}
				//
			}
			//
		}
		//
	}
	//
	private void quit_app(){
		//quit
		Application.Quit();
	}
	//
	private void DoNot_show_wait_panel(){
		loadding.SetActive (false);
	}
	//
	public string Md5Sum(string strToEncrypt)
	{
		//
		System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
		//
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(strToEncrypt);  
		//
		byte[] hash = md5Hasher.ComputeHash(bytes);
		//
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}
		return sb.ToString().ToLower();
	}
}
