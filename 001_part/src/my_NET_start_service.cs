/*
 * Starts TNet networking for the app and reacts to its connection events. Awake and Start enable
 * multicast discovery, keep the app running in the background and open a UDP port. A successful
 * connect then joins a channel chosen by scene or game mode, while a failed connect or a
 * disconnect sends the player back to Menu1_START. While hosting, a player joining makes the host
 * resend its chosen level, and the player limit is set through delayed Invoke calls.
 */
using UnityEngine;
using TNet;

public class my_NET_start_service : MonoBehaviour
{
    public AudioClip Music_xuanguan;
    public int server_tcp_port = 5127;



    void Awake()
    {
        UdpProtocol.useMulticasting = true;
        Application.runInBackground = true;
    }


    void Start()
    {
        if (Application.isPlaying)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Random.Range with ints excludes the upper bound, so the port falls between 10000 and
            // 49999.
            TNManager.StartUDP(Random.Range(10000, 50000));
        }
    }


    void OnNetworkConnect(bool success, string message)
    {
        if (success)
        {
            if (Application.loadedLevelName == "Menu1_START")
            {
                TNManager.JoinChannel(3, "Menu3_waitting_start");

                //一旦加入房间，自动关闭房间并设置为私有
                TNManager.CloseChannel();
                TNServerInstance.MakePrivate();

            }
            else
            {
                try
                {
                    string game_mode = "1";
                    // When this device runs the server, the mode is the server name's text before
                    // the first '-', so "2-room" gives mode "2". A name without '-' gives "1", and
                    // a client uses SET_arg.type_string instead.
                    if (TNServerInstance.isActive)
                    {
                        if (TNServerInstance.serverName.Contains("-"))
                        {
                            game_mode = TNServerInstance.serverName.Split('-')[0];
                        }
                        else
                        {
                            game_mode = "1";
                        }
                    }
                    else
                    {
                        game_mode = SET_arg.type_string;
                    }

                    if (game_mode == "1")
                    {
                        TNManager.JoinChannel(1, "Menu3_waitting_start");

                        if (TNServerInstance.isActive)
                        {
                            if (SET_arg.use_garage_rugged_4_F)
                            {
                                // The limit is applied 1.1 seconds later through Invoke by method
                                // name: 4 players when use_garage_rugged_4_F is set, otherwise 2.
                                Invoke("set_max_player4", 1.1f);
                            }
                            else
                            {
                                Invoke("set_max_player2", 1.1f);
                            }
                        }
                    }
                    else if (game_mode == "2")
                    {
                        TNManager.JoinChannel(2, "Menu3_VS_waitting");

                        if (TNServerInstance.isActive)
                        {
                            if (SET_arg.use_garage_rugged_4_F)
                            {
                                // In mode 2 the larger limit is 6 instead of 4.
                                Invoke("set_max_player6", 1.1f);
                            }
                            else
                            {
                                Invoke("set_max_player2", 1.1f);
                            }
                        }
                    }
                }
                catch
                {
                    // If anything above throws, the channel is picked from the current scene name
                    // instead; other scenes join nothing.
                    if (Application.loadedLevelName == "Menu2_game_hall")
                    {
                        TNManager.JoinChannel(1, "Menu3_waitting_start");
                    }
                    else if (Application.loadedLevelName == "Menu2_VS_game_hall")
                    {
                        TNManager.JoinChannel(2, "Menu3_VS_waitting");
                    }
                }
            }

        }
        else
        {
            Application.LoadLevel("Menu1_START");

            // The warning panel is looked up on Main Camera 1.5 seconds after the menu level is
            // requested.
            Invoke("show_net_fail", 1.5f);
        }
    }


    void OnNetworkDisconnect()
    {
        // A deliberate quit skips the reload here. The menu music clip is set either way and is
        // played unless misson_2_F is set.
        if (SET_arg.is_press_quit_button == false)
        {
            Application.LoadLevel("Menu1_START");
        }

        try
        {
            AudioSource music_source = GameObject.Find("/NET_Manager/Music_Manger").GetComponent<AudioSource>();
            music_source.clip = Music_xuanguan;
            if (SET_arg.misson_2_F == false)
            {
                music_source.Play();
            }
        }
        catch
        {

        }


    }

    void OnNetworkJoinChannel(bool success, string message)
    {
        if (success)
        {
            TNManager.SetTimeout(130);
        }
    }

    void OnNetworkPlayerJoin(Player p)
    {
        if (Application.loadedLevelName == "Menu3_waitting_start" && SET_arg.host_select_level != string.Empty)
        {
            if (TNManager.isHosting)
            {
                TNObject cam = GameObject.Find("/Main Camera").GetComponent<TNObject>();

                // The host scans map_show_misson_single for the selected name and sends each match
                // to all other players, which includes the one who just joined.
                for (int i = 0; i < SET_arg.map_show_misson_single.Length; i++)
                {
                    if (SET_arg.map_show_misson_single[i] == SET_arg.host_select_level)
                    {
                        cam.Send("host_changed_level", Target.Others, SET_arg.map_show_misson_single[i]);
                    }
                }
            }
        }

    }


    void OnNetworkPlayerLeave(Player p)
    {
        try
        {
            // The toast is shown only when the local player exists and has a main_HP_manager; any
            // exception is ignored.
            if (Player_control.local_player != null && Player_control.local_player.transform.GetComponent<main_HP_manager>() && p != null)
            {
                Player_control.local_player.transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg(p.name + "  退出了游戏");
            }
        }
        catch
        {

        }
    }

    void DrawMenuInGame()
    {
        // A 140 by 50 button in the bottom-left corner of the screen.
        Rect quitButton = new Rect(0, Screen.height - 50, 140, 50);

        if (GUI.Button(quitButton, "主菜单"))
        {
            TNManager.LeaveChannel();
        }
    }

    /// <summary>
    /// The set_max_player methods are called by name through Invoke from OnNetworkConnect.
    /// </summary>
    void set_max_player2()
    {
        TNManager.SetPlayerLimit(2);
    }
    void set_max_player4()
    {
        TNManager.SetPlayerLimit(4);
    }
    void set_max_player6()
    {
        TNManager.SetPlayerLimit(6);
    }

    void show_net_fail()
    {
        try
        {
            GameObject.Find("/Main Camera").GetComponent<Menu1_START_button>().Warning_panel.SetActive(true);
        }
        catch
        {

        }
    }


}
