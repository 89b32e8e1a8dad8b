/*
 * Drives a networked player's weapons: a straight cannon shot, two grenade variants, and remote
 * mines that are placed and detonated from touch buttons. On the owning instance, Start points
 * those EasyTouch buttons at this object and caches the cooldown labels. The press methods record
 * the time of each shot. Every frame, Update compares those times with the cooldowns to enable or
 * disable the buttons and rewrite the labels. aim_type chooses the projectile and grenade prefabs,
 * and the Update_rocket RFC raises it through 1, 3, 5 and 7. Copies owned by other players skip
 * the input setup and remove their "zhun_xin" child.
 */
using UnityEngine;

public class pao_dan_shoot : TNBehaviour
{

    /// <summary>
    /// Seeded from SET_arg.aim. Only 1, 3, 5 and 7 pick a distinct cannon prefab, and press_fire1
    /// falls back to the normal prefab for any other value.
    /// </summary>
    public int aim_type;
    /// <summary>
    /// Set to 2 when SET_arg.key_shoot is on and to 1 otherwise. A value of 2 selects the tank
    /// prefab family for both the cannon and the grenades.
    /// </summary>
    private int rocket_level;
    public GameObject fire_szdd_bullet_normal;
    public GameObject fire_tank_bullet_normal;
    public GameObject fire_szdd_bullet_level4;
    public GameObject fire_tank_bullet_level4;
    public GameObject fire_szdd_bullet_level5;
    public GameObject fire_tank_bullet_level5;
    public GameObject fire_szdd_bullet_level6;
    public GameObject fire_tank_bullet_level6;
    private GameObject actual_aim_type_go;
    public GameObject set_explosion_fire_bings_thomsonCar;
    public GameObject set_explosion_fire_bings_cat_tank;
    public GameObject set_explosion_fire_bings_nearFire;
    public GameObject set_explosion_fire_bings_cat;
    public GameObject set_explosion_fire_bings_ball_tank1;
    public GameObject set_explosion_fire_bings_cat2;
    public GameObject set_explosion_fire_bings_cat2_tank;
    public GameObject set_put_mine_bomb_light;
    public GameObject set_vs_mine_explosion_effect;
    private EasyButton button_straigt;
    private EasyButton button_shoulei;
    private EasyButton button_shoulei_near;
    private UI_player_control ui_player_control;
    private Transform button_parent;
    private EasyButton button_put_mine;
    private EasyButton button_mine_control;
    private Transform zhunxin_look;
    /// <summary>
    /// Time.time of the last cannon shot. Together with the grenade and mine timestamps below, it
    /// is the only input the cooldown check reads.
    /// </summary>
    private float pao_can_back_time;
    private float shoulei_can_back_time;
    private float put_mine_can_back_time;
    /// <summary>
    /// True only on the owning instance, where it gates the per-frame cooldown check in Update.
    /// </summary>
    private bool check_again_can_fire_straigin;
    private Transform tank_gun;
    private Vector3 tank_gun_zhunxin_position;
    private UILabel llb;
    private UILabel lb;
    private UILabel lb2;
    private AudioSource source_reload;
    private float cd_back_time;
    private float cd_back_time_shoulei;
    /// <summary>
    /// Number of this player's mines as tracked here. Placing a mine raises it, detonation resets
    /// it to 0, and placing while it is 2 or more first trims it back to 1.
    /// </summary>
    public int last_mine_of_me_count;
    private GameObject[] mine_for_pipei_check;
    private  TNet.List<GameObject> mine_list;
    private vs_mine_control last_mine_of_me;
    private GameObject[] mine_for_pipei_check2;
    private  TNet.List<GameObject> mine_list_no_check;
    /// <summary>
    /// Makes the first upgrade received at tier 1 show a message without raising aim_type.
    /// </summary>
    private bool first_fire_skill_straigt = true;
    /// <summary>
    /// Cleared for 0.6 s after each cannon shot, which adds a second gate beside the 0.5 s
    /// timestamp check.
    /// </summary>
    private bool can_shoot_straigt = true;
    
    void Awake()
    {
        aim_type = SET_arg.aim;
        
        source_reload = transform.FindChild("for_music").FindChild("reload").GetComponent<AudioSource>();
        
        zhunxin_look = transform.Find("for_paodan_shoot");
        
        // After two seconds, switches the rigidbody to continuous collision detection, but only in
        // VS mode.
        Invoke("update_check_collision_way", 2.0f);
    }

    void Start()
    {
        // Only the owner of this networked object wires up input and labels. Other copies take the
        // else branch.
        if (tno.isMine)
        {         
            check_again_can_fire_straigin = true;
            
            // Timestamps start in the past so every weapon is ready at once: -10 already exceeds
            // the 1.3 s and 3 s cooldowns, and -60 exceeds the 23 s mine cooldown.
            pao_can_back_time = -10.0f;
            shoulei_can_back_time = -10.0f;
            put_mine_can_back_time = -60.0f;

            ui_player_control = GameObject.Find("/UI_NGUI_Manger").GetComponent<UI_player_control>();
            
            button_parent = GameObject.Find("/EasyTouch").transform;
            button_straigt = (EasyButton)button_parent.FindChild("fire_button_straigt").GetComponent("EasyButton");
            button_shoulei = (EasyButton)button_parent.FindChild("fire_button_shoulei").GetComponent("EasyButton");
            button_shoulei_near = (EasyButton)button_parent.FindChild("fire_button_shoulei_near").GetComponent("EasyButton");
            button_put_mine = (EasyButton)button_parent.FindChild("fire_button_put").GetComponent("EasyButton");
            button_mine_control = (EasyButton)button_parent.FindChild("fire_button_control").GetComponent("EasyButton");
            // Points each button at this object as its press-down receiver, which is how the
            // press_* methods below get called.
            button_straigt.pressDownReceiver = gameObject;
            button_shoulei.pressDownReceiver = gameObject;
            button_shoulei_near.pressDownReceiver = gameObject;
            button_put_mine.pressDownReceiver = gameObject;
            button_mine_control.pressDownReceiver = gameObject;
            
            // The buttons stay hidden until the UI's state_show_time delay has passed.
            Invoke("show_fire_buttons", ui_player_control.state_show_time);

            tank_gun = transform.Find("for_shoulei_shoot");

            cd_back_time = 1.3f;
            // The grenade cooldown is 2.8 s in the alternate grenade mode and 3.0 s otherwise.
            if(SET_arg.is_use_rediclous_grenade){
                cd_back_time_shoulei = 2.8f;
            }else{
                cd_back_time_shoulei = 3.0f;
            }

            lb = GameObject.Find("/UI Root/Panel_normal_control/Label_cd").GetComponent<UILabel>();
            lb2 = GameObject.Find("/UI Root/Panel_normal_control/Label_cd_shoulei").GetComponent<UILabel>();
            // The mine label may be absent. GameObject.Find then returns null, GetComponent
            // throws, and the catch leaves llb null so the later label writes in Start are
            // skipped.
            try
            {
                llb = GameObject.Find("/UI Root/Panel_normal_control/Label_cd_mine").GetComponent<UILabel>();
            }
            catch
            {
                llb = null;
            }
            

            lb.text = cd_back_time.ToString() + "s";
            lb2.text = cd_back_time_shoulei.ToString() + "s";

            if (llb != null)
            {
                llb.text = 23.0f.ToString() + "s";
            }

            if (SET_arg.key_shoot){
                rocket_level = 2;
            }else{
                rocket_level = 1;
            }
            
        }
        else
        {
            check_again_can_fire_straigin = false;
            
            // Remote copies strip their "zhun_xin" child. Destroy takes effect after the current
            // frame, so the child indexes stay valid while this loop runs.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject tfgo = transform.GetChild(i).gameObject;

                if (tfgo != null)
                {
                    if (tfgo.name == "zhun_xin")
                    {
                        Destroy(tfgo); 
                    }
                }
               
            }

            

        }
            
        
    }


    void Update()
    {
        
        // Runs only on the owning instance and re-evaluates every button's ready state each frame.
        if (check_again_can_fire_straigin)
        {
            is_this_time_fire_allowed(cd_back_time, cd_back_time_shoulei);
        }
            
    }


    /// <summary>
    /// Fires only when the 0.6 s flag is set and at least 0.5 s have passed since the last shot.
    /// For example, after a shot at t=10, a press at 10.55 passes the time test but is refused
    /// because the flag returns only at 10.6.
    /// </summary>
    private void press_fire1() 
    {
        if (can_shoot_straigt && UnityEngine.Time.time - pao_can_back_time >= 0.5f)
        {
            if (rocket_level == 2)
            {
                switch (aim_type)
                {
                    case 1: actual_aim_type_go = fire_tank_bullet_normal; break;
                    case 3: actual_aim_type_go = fire_tank_bullet_level4; break;
                    case 5: actual_aim_type_go = fire_tank_bullet_level5; break;
                    case 7: actual_aim_type_go = fire_tank_bullet_level6; break;
                    default: actual_aim_type_go = fire_tank_bullet_normal; break;
                }       
            }
            else
            {
                switch (aim_type)
                {
                    case 1: actual_aim_type_go = fire_szdd_bullet_normal; break;
                    case 3: actual_aim_type_go = fire_szdd_bullet_level4; break;
                    case 5: actual_aim_type_go = fire_szdd_bullet_level5; break;
                    case 7: actual_aim_type_go = fire_szdd_bullet_level6; break;
                    default: actual_aim_type_go = fire_szdd_bullet_normal; break;
                }   
            }

            // Spawns through TNManager at the aiming point, using its rotation.
            TNManager.Create(actual_aim_type_go, zhunxin_look.position, zhunxin_look.rotation, true);
           
            // Recording this time also starts the 1.3 s button cooldown shown by
            // is_this_time_fire_allowed.
            pao_can_back_time = UnityEngine.Time.time;
            can_shoot_straigt = false;

            Invoke("change_2fire_falg", 0.6f);
        }

        
    }
    private void change_2fire_falg() { can_shoot_straigt = true; }

    /// <summary>
    /// Shares shoulei_can_back_time with press_fire_shoulei_near, so firing either grenade blocks
    /// both for 0.5 s and restarts their common cooldown.
    /// </summary>
    private void press_fire_shoulei() 
    {
        if (UnityEngine.Time.time - shoulei_can_back_time >= 0.5f)
        {
            // The gun position is cached in a field because fire_a_shoulei reads it from there
            // rather than taking it as a parameter.
            tank_gun_zhunxin_position = tank_gun.transform.position;
            fire_a_shoulei();
           
            shoulei_can_back_time = UnityEngine.Time.time;
        }
        
    }

    private void press_fire_shoulei_near() 
    {
        if (UnityEngine.Time.time - shoulei_can_back_time >= 0.5f)
        {
            tank_gun_zhunxin_position = tank_gun.transform.position;
            TNManager.Create(set_explosion_fire_bings_nearFire, tank_gun_zhunxin_position, tank_gun.rotation, true);
            
            shoulei_can_back_time = UnityEngine.Time.time;
        }  
    }

    /// <summary>
    /// Detonates every Mine-tagged object owned by this player and then resets the count to 0,
    /// whether or not any owned mine was found.
    /// </summary>
    private void press_fire_mine_exp()
    {
        if (last_mine_of_me_count != 0)//发射有本人地雷
        {
            mine_for_pipei_check2 = UnityEngine.GameObject.FindGameObjectsWithTag("Mine");
            mine_list_no_check = new TNet.List<GameObject>();

            if (SET_arg.misson_3_F == false)
            {
                if (mine_for_pipei_check2.Length != 0)
                {
                    // A purely local effect, created whenever any Mine-tagged object exists,
                    // including other players' mines.
                    Instantiate(set_vs_mine_explosion_effect, transform.position, transform.rotation);
                }  
            }
            
            for (int i = 0; i < mine_for_pipei_check2.Length; i++)
            {
                if (mine_for_pipei_check2[i].GetComponent<vs_mine_control>().tno.isMine == true)
                {
                    mine_list_no_check.Add(mine_for_pipei_check2[i]);
                }       
            }

            if (mine_list_no_check.Count > 0)
            {
                // With exactly two mines, the first blows up now and the second blows up 0.081 s
                // later through second_mine_explosion. Any other count detonates all of them at
                // once.
                if (mine_list_no_check.Count == 2)
                {
                    mine_list_no_check[0].GetComponent<vs_mine_control>().explosion_right_now();

                    // Stores the second mine only if its object and controller are still present.
                    if (mine_list_no_check[1] != null && mine_list_no_check[1].GetComponent<vs_mine_control>() != false)
                    {
                        last_mine_of_me = mine_list_no_check[1].GetComponent<vs_mine_control>();
                        Invoke("second_mine_explosion", 0.081f);
                    }
                }
                else
                {
                    for (int i = 0; i < mine_list_no_check.Count; i++)
                    {
                        mine_list_no_check[i].GetComponent<vs_mine_control>().explosion_right_now();
                    }
                }
            }
            
            last_mine_of_me_count = 0;      
        }       
    }

    private void second_mine_explosion()
    {
        // Unity's null comparison is also true for a destroyed component, so a mine removed during
        // the delay is skipped.
        if (last_mine_of_me != null)
        {
            last_mine_of_me.explosion_right_now();
        }
    }


    /// <summary>
    /// Places a mine at the aiming point without checking any cooldown. The timestamp it records
    /// only drives the mine button's enabled state.
    /// </summary>
    private void press_fire_put_mine() 
    {
        // Keeps at most two mines. With two already placed, the one whose place_time is smaller is
        // destroyed and the count drops to 1, then climbs back to 2 once the new mine is placed.
        if (last_mine_of_me_count >= 2)
        {
            mine_for_pipei_check = UnityEngine.GameObject.FindGameObjectsWithTag("Mine");
            mine_list = new TNet.List<GameObject>();

            for (int i = 0; i < mine_for_pipei_check.Length; i++)
            {
                if (mine_for_pipei_check[i].GetComponent<TNObject>().isMine == true)
                {
                    mine_list.Add(mine_for_pipei_check[i]);
                }              
            }

            if (mine_list.Count == 2)
            {
                if (mine_list[0].GetComponent<vs_mine_control>().place_time > mine_list[1].GetComponent<vs_mine_control>().place_time)
                {
                    TNManager.Destroy(mine_list[1]);
                }
                else
                {
                    TNManager.Destroy(mine_list[0]);
                }

                last_mine_of_me_count = 1;
            }
        }

        // The height is forced to 0 so the mine sits at ground level under the aim point.
        Vector3 put_mine_position = new Vector3(zhunxin_look.position.x, 0, zhunxin_look.position.z);
        TNManager.Create(set_put_mine_bomb_light, put_mine_position, zhunxin_look.rotation, true);
        last_mine_of_me_count++;

        put_mine_can_back_time = UnityEngine.Time.time;
    }


    /// <summary>
    /// For each weapon, once its cooldown has elapsed the button is enabled and the label is reset
    /// to the full time, but only on the transition. While cooling down, the button is disabled and
    /// the label shows the time left.
    /// </summary>
    private void is_this_time_fire_allowed(float need_cd_time,float need_cd_time_shoulei)
    {
        if (button_straigt != null)
        {
            if ((UnityEngine.Time.time - pao_can_back_time) >= need_cd_time)
            {
                if (button_straigt.isEnable == false)
                {
                    button_straigt.isEnable = true;
                    lb.text = need_cd_time.ToString() + "s";
                }
            }
            else
            {
                if(button_straigt.isEnable == true)
                {
                    button_straigt.isEnable = false;
                }
                
                string show = (need_cd_time - UnityEngine.Time.time + pao_can_back_time).ToString();
                // Truncates the remaining time to three characters. For example, 1.3 s with 0.46 s
                // elapsed gives "0.84", which is shown as "0.8s".
                show = show.Length > 2 ? show.Substring(0, 3) : show;
                lb.text = show + "s";
            }
        }

        // In the normal mode the grenade button is handled on its own. In the alternate grenade
        // mode, both grenade buttons follow the same timestamp, and the label is reset when the
        // near button becomes enabled again.
        if (SET_arg.is_use_rediclous_grenade == false)
        {
            if (UnityEngine.Time.time - shoulei_can_back_time >= need_cd_time_shoulei)
            {
                if (button_shoulei.isEnable == false)
                {
                    button_shoulei.isEnable = true;
                    lb2.text = need_cd_time_shoulei.ToString() + "s";
                }
            }
            else
            {
                if (button_shoulei.isEnable == true)
                {
                    button_shoulei.isEnable = false;
                }
                string show = (need_cd_time_shoulei - UnityEngine.Time.time + shoulei_can_back_time).ToString();
                show = show.Length > 2 ? show.Substring(0, 3) : show;
                lb2.text = show + "s";
            }
        }
        else
        {
            if (UnityEngine.Time.time - shoulei_can_back_time >= need_cd_time_shoulei)
            {
                if (button_shoulei.isEnable == false)
                {
                    button_shoulei.isEnable = true;
                }

                if(button_shoulei_near.isEnable == false)
                {
                    button_shoulei_near.isEnable = true;
                    lb2.text = need_cd_time_shoulei.ToString() + "s";
                }         
            }
            else
            {
                if (button_shoulei.isEnable == true)
                {
                    button_shoulei.isEnable = false;
                }

                if (button_shoulei_near.isEnable == true)
                {
                    button_shoulei_near.isEnable = false;
                }

                string show = (need_cd_time_shoulei - UnityEngine.Time.time + shoulei_can_back_time).ToString();
                show = show.Length > 2 ? show.Substring(0, 3) : show;
                lb2.text = show + "s";
            }
        }


        // The mine button has a fixed 23 s cooldown, and its label shows the whole seconds left: a
        // mine placed at t=100 shows "17s" at t=105.4 (17.6 floored).
        if (SET_arg.VS_mode == true && SET_arg.is_use_mine ==true)
        {
            if ((UnityEngine.Time.time - put_mine_can_back_time) >= 23.0f)
            {
                if (button_put_mine.isEnable == false)
                {
                    button_put_mine.isEnable = true;
                    llb.text = 23.0f.ToString() + "s";
                }
            }
            else
            {
                if (button_put_mine.isEnable == true)
                {
                    button_put_mine.isEnable = false;
                }

                int show = Mathf.FloorToInt(23.0f - UnityEngine.Time.time + put_mine_can_back_time);
                llb.text = show.ToString() + "s";
            }
        }
    }
    
    /// <summary>
    /// Picks the grenade prefab from rocket_level and aim_type: below 5 (tiers 1 and 3) uses the
    /// first prefab, 5 uses the second, and 7 uses a random choice. A value above 7 matches no
    /// branch and spawns nothing.
    /// </summary>
    private void fire_a_shoulei()
    {
        if (rocket_level == 2)
        {
            if (aim_type < 5)
            {
                TNManager.Create(set_explosion_fire_bings_cat_tank, tank_gun_zhunxin_position, tank_gun.rotation, true);
            }
            else if (aim_type < 7)
            {
                TNManager.Create(set_explosion_fire_bings_ball_tank1, tank_gun_zhunxin_position, tank_gun.rotation, true);
            }
            else if (aim_type == 7)
            {
                // A new System.Random is created on each call, and a roll of 1 out of the values 1
                // to 4 picks the rarer prefab a quarter of the time.
                System.Random r = new System.Random();
                int rd = r.Next(1, 5); //产生1-5的随机数,但不会等于5
                if (rd == 1) // 1/4
                {
                    TNManager.Create(set_explosion_fire_bings_cat2_tank, tank_gun_zhunxin_position, tank_gun.rotation, true);
                }
                else
                {
                    TNManager.Create(set_explosion_fire_bings_ball_tank1, tank_gun_zhunxin_position, tank_gun.rotation, true);
                }
            }
        }
        else
        {
            if (aim_type < 5)
            {
                TNManager.Create(set_explosion_fire_bings_thomsonCar, tank_gun_zhunxin_position, tank_gun.rotation, true);
            }
            else if (aim_type < 7)
            {
                TNManager.Create(set_explosion_fire_bings_cat, tank_gun_zhunxin_position, tank_gun.rotation, true);
            }
            else if (aim_type == 7)
            {
                System.Random r = new System.Random();
                int rd = r.Next(1, 5); //产生1-5的随机数,但不会等于5
                if (rd == 1) // 1/4
                {
                    TNManager.Create(set_explosion_fire_bings_cat2, tank_gun_zhunxin_position, tank_gun.rotation, true);
                }
                else
                {
                    TNManager.Create(set_explosion_fire_bings_cat, tank_gun_zhunxin_position, tank_gun.rotation, true);
                }
            }
        }
     }


    public void Update_rocket_level()
    {
        // Broadcasts the upgrade to every copy of this object. The handler itself ignores it on
        // copies the local player does not own.
        tno.Send("Update_rocket", TNet.Target.All);
    }

    [TNet.RFC]
    private void Update_rocket()
    {
        if (!tno.isMine) return;
        int[] all_level = { 1, 3, 5, 7 }; ;
        if (aim_type < 7)
        {
            for (int i = 0; i < all_level.Length; i++)
            {
                if (aim_type == all_level[i])
                {
                    if (aim_type == all_level[0])
                    {
                        if (first_fire_skill_straigt)//第一次升级
                        {
                            first_fire_skill_straigt  = false;
                            gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炮弹已升级(1/4) 升到2级，威力才会增加！");
                        }
                        else
                        {
                            aim_type = all_level[i + 1];
                            gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炮弹已升级(2/4) 威力增强！");
                        }
                      
                    }
                    else 
                    {
                        // Reading index i + 1 cannot run past the array, because aim_type 7 (index
                        // 3) never enters this loop.
                        aim_type = all_level[i + 1];
                        if (aim_type == all_level[3])
                        {
                            gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炮弹已升至顶级(4/4) 手雷有一定概率3连发！");
                        }
                        else if (aim_type == all_level[2])
                        {
                            gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炮弹已升级(3/4) 威力增强！手雷2连发！");
                        }
                    }

                    break;
                }
            }
        }
        else
        {
            if (TNManager.players.Count != 0)
            {
                gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("队友向你竖起了中指");
            }
            else
            {
                gameObject.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("炮弹已到达顶级（多吃无效）");
            }
        }

        // The reload sound plays after every upgrade call unless SET_arg.misson_3_F is set.
        if (SET_arg.misson_3_F == false)
        {
            source_reload.Play();
        }
    }

    /// <summary>
    /// Called once after the start delay. It reveals the buttons for the active grenade mode,
    /// enlarges their cooldown labels to font size 75, and in VS mine mode also reveals the mine
    /// buttons.
    /// </summary>
    private void show_fire_buttons()
    {
        if (SET_arg.is_use_rediclous_grenade == true)
        {
            button_shoulei.isVisible = true;
            button_shoulei_near.isVisible = true;

            if (ui_player_control.CD_shou_lei != null)
            {
                ui_player_control.CD_shou_lei.GetComponent<UILabel>().fontSize = 75;
            }
        }
        else
        {
            button_straigt.isVisible = true;
            button_shoulei.isVisible = true;

            if (ui_player_control.CD_straigt != null)
            {
                ui_player_control.CD_straigt.GetComponent<UILabel>().fontSize = 75;
            }


            if (ui_player_control.CD_shou_lei != null)
            {
                ui_player_control.CD_shou_lei.GetComponent<UILabel>().fontSize = 75;
            }
        }
        


        if (SET_arg.VS_mode == true && SET_arg.is_use_mine == true )
        {
            button_put_mine.isVisible = true;
            button_mine_control.isVisible = true;

            if(ui_player_control.CD_put_mine != null)
            {
                ui_player_control.CD_put_mine.GetComponent<UILabel>().fontSize = 75;
            }
        }

        if (SET_arg.VS_mode == true && SET_arg.is_use_mine == true)
        {
            transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("游戏开始！每人最多拥有2颗 <遥控地雷>");

            // When SET_arg.use_garage_rugged_1_F is false, the mine buttons are hidden again after
            // 130 s by Donot_show_vs_mine_button.
            if (SET_arg.use_garage_rugged_1_F == false)
            {
                transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("您未购买<遥控地雷>，可先体验2分钟");
                transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("2分钟后，<遥控地雷>将失效");

                Invoke("Donot_show_vs_mine_button", 130.0f); //2min 10 s
            }
        }
    }
    /// <summary>
    /// Shows three messages, hides both mine buttons and shrinks the mine cooldown label to font
    /// size 0. The per-frame check still keeps toggling the hidden button's enabled state.
    /// </summary>
    private void Donot_show_vs_mine_button()
    {
        transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("体验时间到，<遥控地雷>已失效");
        transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("商城中购买<VIP卡>，即可拥有<遥控地雷>");
        transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("购买后自动解除限制，畅玩到底！");

        button_put_mine.isVisible = false;
        button_mine_control.isVisible = false;

        ui_player_control.CD_put_mine.GetComponent<UILabel>().fontSize = 0;

    }

    private void update_check_collision_way()
    {
        if (SET_arg.VS_mode == true)
        {
            gameObject.rigidbody.collisionDetectionMode = UnityEngine.CollisionDetectionMode.Continuous;
        }
    }

}
