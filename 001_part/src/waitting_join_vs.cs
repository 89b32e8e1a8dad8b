/*
 * Runs the lobby for a VS match before it starts. Awake sets up the UI, locks the option controls
 * for non-hosts, fills the map and time lists and draws the player list, which Update redraws on
 * alternate clock ticks. The host's choices of map, round length, grenade and mine options reach
 * the other players through saved RFCs that also update their controls. host_start_game sends
 * everyone to the loading screen, closes the channel and loads the chosen map.
 */
using System.Collections;
using UnityEngine;
using TNet;

public class waitting_join_vs : TNBehaviour
{
    // Usually set in the inspector
    public GameObject playerPrefab;
    public Transform popup_list_transform;

    // Private variables are usually used for runtime updates
    List<Player>[] allchannel_players;
    GameObject join_list;
    ArrayList listofthings;
    GameObject join_level_popup_list;
    UIPanel end_button_panel;
    int start_level = 0;

    public GameObject end_message_for_host, end_message;
    public GameObject grenade_toggle;
    public GameObject VS_mine_toggle;
    public Transform level_popup_list_transform;

    private GameObject obj;
    private float off;


    void Awake()
    {

        grenade_toggle.GetComponent<UIToggle>().startsActive = false;
        VS_mine_toggle.GetComponent<UIToggle>().startsActive = SET_arg.is_use_mine;


        // Non-hosts see the controls but with their colliders disabled, so they cannot click them;
        // the host's RFCs set their values instead.
        if (!TNManager.isHosting)
        {

            grenade_toggle.GetComponent<BoxCollider>().enabled = false;
            popup_list_transform.GetComponent<BoxCollider>().enabled = false;
            level_popup_list_transform.GetComponent<BoxCollider>().enabled = false;
            VS_mine_toggle.GetComponent<BoxCollider>().enabled = false;
        }



        popup_list_transform.GetComponent<UIPopupList>().value = "一局15分钟";


        // Matches the popup's default label set above; the host's later choice overrides it
        // through B_popup_list_change_time or net_change_time.
        SET_arg.game_time_in_minute = 15f;







        join_list = GameObject.FindGameObjectWithTag("Respawn");
        end_button_panel = GameObject.Find("/UI Root/Panel_loadding").GetComponent<UIPanel>();
        // The loading panel stays invisible until everyone_enter_loadding sets its alpha to 1.
        end_button_panel.alpha = 0;

        DrawPlayersList();  //界面绘制玩家列表


        join_level_popup_list = GameObject.Find("/UI Root/Panel/Level_Popup List");    //每个房间的实际地图关卡不一样，地图列表初始化。
        for (int i = 0; i < SET_arg.map_show_vs.Length; i++)
        {
            // The entries of map_show_vs are the names shown in the list; Popup_list_change_level
            // maps a chosen name back to its index.
            join_level_popup_list.GetComponent<UIPopupList>().items.Add(SET_arg.map_show_vs[i]);
        }



        //游戏时间更改
        popup_list_transform.GetComponent<UIPopupList>().items.Add("一局8分钟");
        popup_list_transform.GetComponent<UIPopupList>().items.Add("一局15分钟");
        popup_list_transform.GetComponent<UIPopupList>().items.Add("一局30分钟");
        popup_list_transform.GetComponent<UIPopupList>().items.Add("一局40分钟");


        //显示房主IP
        if (TNManager.isHosting)
        {
            string ip_head_string = TNet.Tools.localAddress.ToString().Substring(0, 3);

            if ((ip_head_string != "192") && (ip_head_string != "127"))
            {
                GameObject.Find("/UI Root/Panel/message_ip_warning").GetComponent<UILabel>().text = "您的手机 '移动数据' 处于打开状态，将导致联机不稳定，建议退出本游戏，关闭移动数据，重新进入";
            }


            GameObject.Find("/UI Root/Panel/message_ip").GetComponent<UILabel>().text = "您是主机，IP地址： " + TNet.Tools.localAddress.ToString();

            // AllSaved keeps the call on the server, so players who join later also get the host's
            // VIP flag.
            tno.Send("net_vip_card", Target.AllSaved, SET_arg.use_garage_rugged_4_F);
        }
        else
        {
            join_level_popup_list.GetComponent<BoxCollider>().enabled = false;
            GameObject.Find("/UI Root/Panel/Button_start_game").SetActive(false);
            GameObject.Find("/UI Root/Panel/Button_quit/Label").GetComponent<UILabel>().text = "退出";
        }


    }

    void Update()
    {
        if (Event_clock_with_time._1s_ad
            && (Event_clock_with_time.i_stamp % 2 == 0)
            )
        {
            DrawPlayersList();
        }
    }

    void DrawPlayersList()
    {
        // Destroy the old list
        for (int i = 0; i < join_list.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and every old row is reached.
            GameObject child = join_list.transform.GetChild(i).gameObject;
            Destroy(child);
        }


        //玩家列表的值传给一个ArrayList
        listofthings = new ArrayList();

        if (TNManager.isHosting)
        {
            // The local player is always row 1. Remote players follow, numbered from 2 in the
            // order TNManager.players returns them, and are labeled host when their id equals
            // hostID.
            listofthings.Add("1  主机：  " + TNManager.player.name);
        }
        else
        {
            listofthings.Add("1  玩家：  " + TNManager.player.name);
        }

        Player[] s = TNManager.players.ToArray();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i].id == TNManager.hostID)
            {
                listofthings.Add((i + 2) + "  主机：  " + s[i].name);
            }
            else
            {
                listofthings.Add((i + 2) + "  玩家：  " + s[i].name);
            }
        }


        // Re-create the list of players
        for (int i = 0; i < listofthings.Count; i++)
        {
            obj = NGUITools.AddChild(join_list, playerPrefab);

            // Rows step down 100 units from y = 320, so the third row (i = 2) sits at y = 120.
            off = 320 - i * 100;
            obj.transform.localPosition = new Vector3(220, off, 0);

            obj.transform.FindChild("Label").GetComponent<UILabel>().text = listofthings[i].ToString();


            // The player's own row turns green only when at least one other player is listed.
            if (i == 0 && listofthings.Count > 1)   //自己处于第一行
            {
                obj.transform.GetComponent<UISprite>().color = Color.green;

            }
        }
    }



    public void host_and_player_quit()
    {
        TNManager.Disconnect();

        if (TNManager.isHosting)
        {
            TNServerInstance.Stop("server.dat");
        }

        Application.LoadLevel("Menu1_START");
    }



    public void host_start_game()
    {
        // Target.All includes the host, so its own loading panel is shown as well.
        tno.Send("everyone_enter_loadding", Target.All);


        TNManager.CloseChannel();    //房间不能进人了
        TNServerInstance.MakePrivate();  //服务器禁止TNM.LEAVER频道


        // start_level is an index into map_show_vs in Popup_list_change_level but picks from
        // map_vs here, so the two arrays are read as parallel lists; it stays 0 until the host
        // picks a map.
        TNManager.LoadLevel(SET_arg.map_vs[start_level]);
    }




    public void Popup_list_change_level()
    {
        if (!TNManager.isHosting)
        {
            return;
        }

        string change_value = level_popup_list_transform.GetComponent<UIPopupList>().value;

        // OthersSaved stores the choice on the server, so players who join later also see the
        // current map.
        for (int i = 0; i < SET_arg.map_show_vs.Length; i++)
        {
            if (change_value == SET_arg.map_show_vs[i])
            {
                start_level = i;
                tno.Send("host_changed_level", Target.OthersSaved, SET_arg.map_show_vs[i]);
            }
        }

    }
    [RFC]
    void host_changed_level(string choseLevel)
    {
        join_level_popup_list.GetComponent<UIPopupList>().value = choseLevel;
    }



    public void B_popup_list_change_time()
    {
        // An unrecognized label leaves the minutes unchanged but is still sent to the other
        // players.
        if (TNManager.isHosting)
        {
            string change_value = popup_list_transform.GetComponent<UIPopupList>().value;
            if (change_value == "一局8分钟")
            {
                SET_arg.game_time_in_minute = 8f;
            }
            else if (change_value == "一局15分钟")
            {
                SET_arg.game_time_in_minute = 15f;
            }
            else if (change_value == "一局30分钟")
            {
                SET_arg.game_time_in_minute = 30f;
            }
            else if (change_value == "一局40分钟")
            {
                SET_arg.game_time_in_minute = 40f;
            }

            tno.Send("net_change_time", Target.OthersSaved, change_value);
        }
    }
    [RFC]
    void net_change_time(string score_string)
    {
        // Receivers set both the popup value and the same minutes, so every lobby member ends up
        // with the host's round length.
        popup_list_transform.GetComponent<UIPopupList>().value = score_string;

        if (score_string == "一局8分钟")
        {
            SET_arg.game_time_in_minute = 8f;
        }
        else if (score_string == "一局15分钟")
        {
            SET_arg.game_time_in_minute = 15f;
        }
        else if (score_string == "一局30分钟")
        {
            SET_arg.game_time_in_minute = 30f;
        }
        else if (score_string == "一局40分钟")
        {
            SET_arg.game_time_in_minute = 40f;
        }
    }



    [RFC]
    void everyone_enter_loadding()
    {
        SET_arg.VS_mode = true;
        end_button_panel.alpha = 1;

    }

    [RFC]
    void net_vip_card(bool is_vip)
    {

        if (is_vip)
        {
            end_message.SetActive(true);
            end_message_for_host.SetActive(false);
        }
        else
        {
            end_message.SetActive(false);
            end_message_for_host.SetActive(true);
        }
    }



    public void grenade_mode_change()
    {
        // Only the host changes and sends the grenade option; receivers update both the flag and
        // the toggle in tell_grenade.
        if (TNManager.isHosting)
        {
            SET_arg.is_use_rediclous_grenade = grenade_toggle.GetComponent<UIToggle>().value && true;
            tno.Send("tell_grenade", Target.OthersSaved, SET_arg.is_use_rediclous_grenade);
        }
    }

    [RFC]
    private void tell_grenade(bool judge)
    {
        SET_arg.is_use_rediclous_grenade = judge;
        grenade_toggle.GetComponent<UIToggle>().value = judge;
    }

    public void is_use_VS_mine()
    {
        // There is no host check here; non-host clicks are blocked because Awake disables the
        // toggle's collider.
        SET_arg.is_use_mine = VS_mine_toggle.GetComponent<UIToggle>().value && true;
        tno.Send("tell_use_mine", Target.OthersSaved, SET_arg.is_use_mine);
    }

    [RFC]
    private void tell_use_mine(bool judge)
    {
        SET_arg.is_use_mine = judge;
        VS_mine_toggle.GetComponent<UIToggle>().value = judge;
    }
}
