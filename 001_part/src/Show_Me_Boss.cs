/*
 * Runs the boss stage on every peer. Once per shared clock second it gathers Player-tagged objects
 * and measures the one farthest from this object's start position. Within 260 units it blinks a
 * warning wall, and the host broadcasts the boss entrance once even the farthest player is within
 * 24 units. The host keeps a kill table, checks every third stamp whether the boss containers are
 * empty, then sends the table as text so each peer builds the ranking page, marks the top scorer
 * and moves on ten seconds later. Separately, when no players are found for about seven seconds,
 * the loss page shows and play returns to the hall.
 */
using UnityEngine;

public class Show_Me_Boss : TNBehaviour
{
    //---------------------------------Boss出现后，显示的UI!（开始）
    public GameObject creat_tank_boss_obj, boss_tank_obj, wall_item;
    /// <summary>
    /// Refreshed on even stamps in Update, and read in the same frame by find_farmost_player and
    /// check_is_players_game_over1.
    /// </summary>
    private GameObject[] players_list;
    private float dis1;
    private GameObject min_player;       
    private Screen_Message_Manger screen_log;
    private Vector3 boss_pos;
    public GameObject light1, boss_box, ranking_page, medal, tower_callback_title;
    /// <summary>
    /// Rows are (player id, kills), with row 0 for the host; the table is only built on the host,
    /// eleven seconds after Awake.
    /// </summary>
    public int[,] ranking_list;
    public GameObject Panel_ranking_list, new_ranking_item;
    private GameObject MVPer;
    public AudioClip boss_music1, boss_music2, boss_music3, boss_music4;
    private AudioSource mp3;
    public GameObject show_pass_page, isolated_island_tower1, isolated_island_tower2;
    //---------------------------------Boss出现后，显示的UI!（结束）
   
    private float distance = 1000.0f;
    /// <summary>
    /// One-shot latch so the victory sequence is scheduled only once.
    /// </summary>
    private bool first_load_the_level9 = true;
    /// <summary>
    /// Cleared when the boss loads, which stops the wall from blinking.
    /// </summary>
    bool first_show1 = true;
    bool judge_helper_fighting = true;
    /// <summary>
    /// Latch so the host broadcasts the boss entrance only once.
    /// </summary>
    bool ad_the_boss = true;
    /// <summary>
    /// Throttles the loss check: cleared when a check chain starts, set again by recheck_later
    /// eight seconds later.
    /// </summary>
    bool check_game_over_ad = true;
    public Transform Show_loss_page;
    public GameObject helicopters_A;
    /// <summary>
    /// Counts consecutive one-second checks that found no player.
    /// </summary>
    private int check_times;
   
    void Awake()
    {
        screen_log = GameObject.Find("/UI Root/Panel_normal_control/Label_Message").GetComponent<Screen_Message_Manger>();
        boss_pos = transform.position; //定义本体（BOSS）坐标
        wall_item.SetActive(false);
        if (TNManager.isHosting)
        {
            // Both timers are host only; the ranking table comes a second after the extra-towers
            // broadcast.
            Invoke("set_empty_ranking_list", 11.0f);//设置为空的排名表
            Invoke("many_players_add_enemy_box", 10.0f);
        }
        mp3 = GameObject.Find("/NET_Manager/Music_Manger").GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Every block below runs at most once per clock second, and the stamp modulo tests pick
        // which seconds; with stamps cycling 1 to 30, "% 2" means seconds 2, 4, …, 30.
        if (Event_clock_with_time._1s_ad)
        {
            if (Event_clock_with_time.i_stamp % 2 == 0)
            {
                players_list = GameObject.FindGameObjectsWithTag("Player"); //找出每2秒 ——关卡内的血量不为 0 的玩家！
            }                    
            if (Event_clock_with_time.i_stamp % 2 == 0)
            {
                // Using the farthest player keeps distance large until the last player comes
                // close, so the 24-unit trigger needs the whole group near.
                min_player = find_farmost_player();
                if (min_player != null)
                {
                    distance = Vector3.Distance(boss_pos, min_player.transform.position);//定义最远玩家 与 本体（BOSS）间距离
                }         
            }
            if (distance < 260.0f) //当玩家距离Boss基地里 260单位时，
            {
                // Called on every pulse while in range, so the wall toggles on one second and off
                // the next.
                flicker_the_sigle();//信号灯闪烁
                if (distance < 24.0f && ad_the_boss && TNManager.isHosting)//玩家进入boss区域时（广播：播放boss出现的UI（boss出现的语音+在屏幕上播放转场图片（黑色版） 然后 删除boss 运输机，然后演出boss 机器人#出门）
                {
                    tno.Send("Load_Boss_level", TNet.Target.All);                
                    ad_the_boss = false;
                }
            }
            // Runs on stamps 3, 6, …, 30, host only.
            if (TNManager.isHosting && Event_clock_with_time.i_stamp % 3 == 0)// 主机每隔3s判断一次boss是否已经死亡
            {
                check_boss_dead();
            }
            if (Event_clock_with_time.i_stamp % 2 == 0)
            {
                check_is_players_game_over1();        
            }   
        }
    }
    //---------------------------------BOSS出现视频等东西（开始）  
    void flicker_the_sigle()
    {
        if (first_show1)  //如果boss还没有出现
        {
            // Toggling from the current state is what makes the blink; once the boss appears the
            // wall is forced off.
            wall_item.SetActive(!wall_item.activeInHierarchy);
        }
        else  //如果boss已经出现
        {
            wall_item.SetActive(false);
        }
        if (judge_helper_fighting && TNManager.isHosting) 
        {
            tno.Send("Toast_Msg1", TNet.Target.All);
            judge_helper_fighting = false;
        }
    }
    GameObject find_farmost_player()  //找出距离BOSS基地最远的玩家
    {
        // Returns null for an empty list, and Update then keeps the previous distance.
        if (players_list.Length == 0)
        {
            return null;
        }
        int value = 0;
        // Seeds from element 0 and keeps only strictly greater distances, so ties go to the
        // earlier player; for distances 10, 30, 30 the result is index 1. Null entries are
        // skipped.
        dis1 = Vector3.Distance(boss_pos, players_list[0].transform.position);
        for (int i = 0; i < players_list.Length; i++)
        {
            if (players_list[i] != null)
            {
                float dis2 = Vector3.Distance(boss_pos, players_list[i].transform.position);
                if (dis2 > dis1)
                {
                    dis1 = dis2;//大于dis1时,替换  
                    value = i;
                }
            }
        }
        return players_list[value];
    }
    [TNet.RFC]
    void Load_Boss_level()
    {
        // Music changes in this class happen only while SET_arg.misson_2_F is false.
        if (SET_arg.misson_2_F == false)
        {
            GetComponent<AudioSource>().Play();//播放 Boss出现的 语音
            mp3.Stop();
            mp3.clip = boss_music1;
            // boss_music1 is loaded now but starts 1.38 s later, after the entrance voice.
            Invoke("play_boss_music", 1.38f);//1.38s后 切换到boss背景战斗音乐
        }
        Player_control.local_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("BOSS关卡");  //关卡的说明语音
        GameObject.Find("/NET_Manager/Music_Manger").GetComponent<AudioSource>();       
        first_show1 = false;  
        if (light1 != null)//取消信号灯光照
        {
            Destroy(light1);
        }
        if (isolated_island_tower2 != null)
        {
            Destroy(isolated_island_tower2);
        }
        if (isolated_island_tower1 != null)
        {
            Destroy(isolated_island_tower1);
        }
        // The spawner's pose is read before it is destroyed, so the boss appears exactly where it
        // stood; Instantiate is local, and each peer makes its own copy because this RFC runs on
        // all of them.
        Vector3 pos = creat_tank_boss_obj.transform.position;
        Quaternion qua = creat_tank_boss_obj.transform.rotation;
        Destroy(creat_tank_boss_obj);
        Instantiate(boss_tank_obj, pos, qua);
        ranking_page.SetActive(true);//显示本攻略关，各个玩家消灭的坦克排名
        // players.Count + 1 counts the local player with the others, as set_empty_ranking_list
        // also does; the medal needs two players, the hint title three.
        if (TNManager.players.Count + 1 >= 2 && medal!=null)
        {
            medal.SetActive(true);//显示 奖杯
        }
        if (TNManager.players.Count + 1 >= 3 && tower_callback_title != null)
        {
            tower_callback_title.SetActive(true);//显示 建议 玩法提示
        }

        if (helicopters_A != null)
        {
            helicopters_A.SetActive(true);//显示 直升机!

            helicopters_A.GetComponent<ai_helicopters_thinking>().firstFly = false;//直升机开始向左飞行
        }       
    }
    [TNet.RFC]
    void Toast_Msg1()
    {
        screen_log.toast_msg("　　进入绿色圆环　　（所有玩家）");
    }
    void play_boss_music()
    {
        mp3.Play();
    }
    //---------------------------------BOSS出现视频等东西   （结束）  

    //---------------------------------BOSS出现后一些提示 和 作用（开始） 
    void check_boss_dead()
    {
        bool flag = false;
        // Inactive children are skipped. flag ends true only if at least one active child was seen
        // and every active child has no children left; the first active child with children breaks
        // out with false. An empty or all-inactive boss_box leaves it false.
        for (int i = 0; i < boss_box.transform.childCount; i++)
        {
            GameObject boss_box_obj = boss_box.transform.GetChild(i).gameObject;
            if (boss_box_obj.activeInHierarchy == false)
            {
                continue;
            }
            if (boss_box_obj.transform.childCount == 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
                break;
            }
        }
        if (flag && first_load_the_level9)
        {
            // The 2.5 s delay comes before the table is sent, and the latch keeps later host
            // checks from scheduling it again.
            Invoke("All_load_pass_page", 2.5f);
            first_load_the_level9 = false;
        }
    }


    void All_load_pass_page()
    {
        // Serializes the table as "id-kills" pairs joined by "|": rows (5, 3) and (7, 0) become
        // "5-3|7-0".
        string[] mc = new string[ranking_list.GetLength(0)];
        string str1 = string.Empty;
        for (int i = 0; i < ranking_list.GetLength(0); i++)
        {
            mc[i] = ranking_list[i, 0] + "-" + ranking_list[i, 1];
            if (i != ranking_list.GetLength(0) - 1)
            {
                str1 = str1 + mc[i] + "|";
            }
            else
            {
                str1 += mc[i];
            }
        }
        // Sent to All, so the host also builds its page from this same string.
        tno.Send("show_pass_page1", TNet.Target.All, str1);
    }
    [TNet.RFC]
    void show_pass_page1(string fjsld)
    {
        if (helicopters_A != null)
        {
            helicopters_A.SetActive(false);
        }
        if (SET_arg.misson_2_F == false)
        {
            mp3.Stop();
            mp3.clip = boss_music2;
            mp3.Play();
        }
        // Parses the string back into (id, kills) rows; the same format the host wrote is
        // required.
        string[] mc = fjsld.Split('|');
        int[,] ranking_list1 = new int[mc.Length, 2];
        for (int i = 0; i < mc.Length; i++)
        {
            string[] str1 = mc[i].Split('-');
            ranking_list1[i, 0] = int.Parse(str1[0]);
            ranking_list1[i, 1] = int.Parse(str1[1]);
        }
        show_pass_page.SetActive(false);
        Panel_ranking_list.SetActive(true);
        int index = 0;
        // Seeds with row 0 and replaces only on strictly more kills, so ties go to the earlier
        // row; kills 3, 5, 5 give index 1.
        int max_temp = ranking_list1[0, 1];
        for (int j = 0; j < ranking_list1.GetLength(0); j++)
        {
            if (ranking_list1[j, 1] > max_temp)
            {
                max_temp = ranking_list1[j, 1];
                index = j;
            }
        }
        for (int j = 0; j < ranking_list1.GetLength(0); j++)
        {
            GameObject player_item = NGUITools.AddChild(Panel_ranking_list, new_ranking_item);
            // Items sit 532 units apart from x = −780: −780, −248, 284, 816 for four players.
            player_item.transform.localPosition = new Vector3(-780 + j * 532, 365, 0);

            player_item.transform.FindChild("player_title").GetComponent<UILabel>().text = "玩家" + (j + 1); //设置名字

            // Ids whose player is no longer known show as offline; the local player's name is
            // wrapped in NGUI underline tags.
            if (TNManager.GetPlayer(ranking_list1[j, 0]) == null)
            {
                player_item.transform.FindChild("name").GetComponent<UILabel>().text = "离线玩家";
            }
            else
            {
                if (ranking_list1[j, 0] == TNManager.player.id)
                {
                    player_item.transform.FindChild("name").GetComponent<UILabel>().text = "[u]" + TNManager.GetPlayer(ranking_list1[j, 0]).name + "[/u]";//设置名字
                }
                else
                {
                    player_item.transform.FindChild("name").GetComponent<UILabel>().text = TNManager.GetPlayer(ranking_list1[j, 0]).name;//设置名字
                }
            }
            player_item.transform.FindChild("value").GetComponent<UILabel>().text = ranking_list1[j, 1].ToString();//积分
            if (j == index)
            {
                MVPer = player_item;//最亮的那个tag
                // Only the top row schedules this, so one MVP badge appears 5.3 s later.
                Invoke("show_MVP", 5.3f);//MVP出现 动画
            }               
        }       
        // Every peer schedules the level change, ten seconds after the page shows.
        Invoke("all_join_nexe_level", 10.0f);//push大伙，自动跳转下一个关卡
        Player_control.local_player.GetComponent<main_HP_manager>().set_HP_PaoDan_data_passed_stage();//允许玩家加入 和 使用复活技能
    }

    void set_empty_ranking_list()
    {
        // Sized from the players present at that moment, so anyone joining later has no row and
        // their kills are ignored by update_player_kill_num.
        ranking_list = new int[TNManager.players.Count + 1, 2];
        ranking_list[0, 0] = TNManager.playerID;
        ranking_list[0, 1] = 0;
        TNet.Player[] s = TNManager.players.ToArray();
        if (TNManager.players.Count > 0)
        {
            for (int i = 0; i < s.Length; i++)
            {
                ranking_list[1 + i, 0] = s[i].id;
                ranking_list[1 + i, 1] = 0;
            }
        }
    }
    /// <summary>
    /// Adds one kill to the first row with this id and stops; an unknown id changes nothing.
    /// </summary>
    public void update_player_kill_num(int id)
    {
        for (int i = 0; i < ranking_list.GetLength(0); i++)
        {
            if (id == ranking_list[i, 0])
            {
                ranking_list[i, 1] = ranking_list[i, 1] + 1;
                return;
            }
        }
    }
    void many_players_add_enemy_box()
    {
        // AllSaved keeps the call on the server so later joiners also run add_enemy_box; the count
        // includes the host.
        tno.Send("add_enemy_box", TNet.Target.AllSaved, TNManager.players.Count + 1);//广播（多一些坦克）
    }
    [TNet.RFC]
    void add_enemy_box(int counts)
    {
        // The island towers are shown only when two or more players were present at the broadcast.
        if (counts >= 2)
        {
            if (isolated_island_tower1 != null)
            {
                isolated_island_tower1.SetActive(true);
            }
            if (isolated_island_tower2 != null)
            {
                isolated_island_tower2.SetActive(true);
            }
        }
    }

    void show_MVP()
    {
        if (MVPer != null)
        {
            if (SET_arg.misson_2_F == false)
            {
                mp3.Stop();
                mp3.clip = boss_music3;
                mp3.loop = false;
                mp3.Play();
            }
            // Shows the MVP child inside the ranking item chosen in show_pass_page1.
            MVPer.transform.FindChild("MVP").gameObject.SetActive(true);
        }
    }
    private void all_join_nexe_level() //自动发电报 去 下一关
    {
        // Finds the current scene in map_misson_single. If saved progress (misson_6_F) is at most
        // i + 1, it rewrites the save as "f1-f2-f3-f4-f5-coins-progress" under "data1", with
        // progress set to i + 2; leaving index 1 sets 3. Then it loads the next scene, or leaves
        // for the menu after the last one.
        string min_level_name = Application.loadedLevelName;
        for (int i = 0; i < SET_arg.map_misson_single.Length; i++) //从开始关卡里找下一关~第三关的话，跳关5~6
        {
            if (min_level_name == SET_arg.map_misson_single[i])
            {
                // The check only raises progress; a replay of an earlier level leaves a higher
                // value untouched.
                if (SET_arg.misson_6_F <= i + 1)//如果解锁进度 在boss之前，更改解锁进度 并 保存
                {
                    string[] SplitArray1 = new string[7];
                    SplitArray1[0] = (SET_arg.misson_1_F) ? "1" : "0";
                    SplitArray1[1] = (SET_arg.misson_2_F) ? "1" : "0";
                    SplitArray1[2] = (SET_arg.misson_3_F) ? "1" : "0";
                    SplitArray1[3] = (SET_arg.misson_4_F) ? "1" : "0";
                    SplitArray1[4] = (SET_arg.misson_5_F) ? "1" : "0";
                    SplitArray1[5] = SET_arg.user_coin.ToString();
                    // Moving from index 3 would give level 5. That value is bumped to 6, so level 5
                    // and the first sixth level open together.
                    if (i + 2 == 5)
                    {
                        SplitArray1[6] = (i + 2 + 1).ToString();
                    }
                    else
                    {
                        SplitArray1[6] = (i + 2).ToString();
                    }

                    // Keeps the in-memory progress equal to what was just saved.
                    SET_arg.misson_6_F = int.Parse(SplitArray1[6]);
                    string d = SplitArray1[0] + "-" + SplitArray1[1] + "-" + SplitArray1[2]
                        + "-" + SplitArray1[3] + "-" + SplitArray1[4] + "-" + SplitArray1[5] + "-" + SplitArray1[6];
                    PlayerPrefs.SetString("data1", d);
                }
                // After the last level all leave for the menu, as Final_boss_control does.
                if (i < SET_arg.map_misson_single.Length - 1)
                {
                    // Loaded through TNManager, so connected peers follow to the same scene.
                    TNManager.LoadLevel(SET_arg.map_misson_single[i + 1]);
                }
                else
                {
                    TNManager.Disconnect();
                    // The host also stops its local server before returning to the menu.
                    if (TNManager.isHosting) TNServerInstance.Stop("server.dat");
                    Application.LoadLevel("Menu1_START");
                }
                break;
            }
        }

    }
    void check_is_players_game_over1()
    {
        // The latch lets only one check chain start per eight-second window.
        if (check_game_over_ad && players_list.Length == 0)
        {
            Invoke("check_is_players_game_over2", 1f);
            Invoke("recheck_later", 8f);
            check_game_over_ad = false;
        }
    }
   

    void check_is_players_game_over2()//判断是否为玩家死亡事件
    {
        // Queries a fresh list rather than the cached field, so this chain sees players who
        // reappear.
        GameObject[] players_list = GameObject.FindGameObjectsWithTag("Player");
        if (players_list.Length == 0)
        {   
            check_times++;
            // While nothing is found it rechecks every second; any found player resets the count
            // and ends the chain.
            Invoke("check_is_players_game_over2", 1.0f);  //(倒计时 没有血的所有玩家，重返上一个状态  之前的判断是否死亡  的判断状态)
        }
        else
        {
            check_times = 0;
            return;
        }
        // The count passes 6 on the seventh empty check, about seven seconds after the first check
        // runs.
        if (check_times > 6)
        {
            Show_loss_page.GetComponent<UIPanel>().alpha = 1.0f;
            // Comparing the clip keeps the loss music from restarting on later passes.
            if (SET_arg.misson_2_F == false && mp3.clip != boss_music4)
            {
                mp3.Stop();
                mp3.loop = false;
                mp3.clip = boss_music4;
                mp3.Play();
            }
            Invoke("quit_the_game", 7.0f);//回菜单
        }
    }
    void recheck_later()//判断是否为玩家死亡事件播放完毕
    {
        check_game_over_ad = true;
    }
    void quit_the_game()// 回合回到 大厅
    {
        TNManager.Disconnect();
        if (TNManager.isHosting)
            TNServerInstance.Stop("server.dat");
        Application.LoadLevel("Menu2_game_hall"); //回 大厅
    }

    /// <summary>
    /// Index of the player currently followed by the audio listener.
    /// </summary>
    int now_see_who = 0;
    public void I_dead_chang_see_player()
    {
        GameObject[] player_list = GameObject.FindGameObjectsWithTag("Player");
        if (player_list != null)
        {
            if (player_list.Length >= 2)
            {
                // Advancing before indexing means the first call picks index 1; with three players
                // it goes 1, 2, 0, 1. One player is always followed, and none leaves the listener
                // unchanged.
                now_see_who++;
                if (now_see_who >= player_list.Length)
                {
                    now_see_who = 0;
                }
                int index = now_see_who;
                if (player_list[index] != null)
                {
                    GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow = player_list[index];//改变audio listen的指向
                }
            }
            else if (player_list.Length == 1)
            {
                if (player_list[0] != null)
                {
                    GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow = player_list[0];//改变audio listen的指向
                }             
            }
        }
    }
    //---------------------------------BOSS出现后一些提示 和 作用（结束） 
}
