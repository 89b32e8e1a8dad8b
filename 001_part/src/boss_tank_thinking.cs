/*
 * Drives the boss tank the same way on every peer from shared state. The host picks an offset from
 * 0 to 8 and sends it as a saved RFC, and nothing moves until it arrives. Each clock second the
 * offset shifts the shared stamp to decide when to retarget the nearest player and when the host
 * fires. Movement walks local waypoints: pos1, then pos2, then a new plan turned toward the
 * player. On non-bullet collisions the host broadcasts a pose so every peer re-plans alike.
 */
using UnityEngine;

public class boss_tank_thinking : TNBehaviour
{
    public GameObject Bullet_Prefab; //子弹

    public GameObject boss_enemy_AI;
	public GameObject BossShoulei;

    private GameObject min_player;//最近范围的玩家
    private float mindistance;//与最近玩家的距离

    private Transform ai_bullet_out_boss;//boss子弹的出口
    private Transform ai_bullet_out_shoulei;//boss手雷的出口
    private Transform max_round_pos1;
    private Transform max_round_pos2;
    private Transform max_round_pos3;
    private Transform max_round_pos4;
    private GameObject hudai_boss;
	
    public AudioSource Sounds_of_NB_Paodan;//绝招发射时发出的声音

    private float distance;
    private Vector3 ai_forward_poit;//一对公共的 坐标 a,b
    private Quaternion ai_forward_point1;//由其计算出的角度（ai移动时转跳的角度）
    //............................自动移动设置（结束）................................

    public int every_how_time = 4;
    public int every_how_time1 = 15;
    public int move_speed = 16;
    bool boss_go_forward = true;
    int select_num_of_players = 1;
    /// <summary>
    /// Index 0 holds the position at plan time; 1 to 3 hold pos1 to pos3 as they were then, so the
    /// path stays fixed while the boss moves.
    /// </summary>
    private Vector3[] arraysd = new Vector3[4];
    /// <summary>
    /// Indexes arraysd: 1 heads to pos1, 2 to pos2, 3 to pos3.
    /// </summary>
    private int method = 1;
    bool AD_bool = true;
    bool first_create = true;
    /// <summary>
    /// −1 means the host's offset has not arrived, which keeps Update idle.
    /// </summary>
    private int World_first_code = -1;

    void Awake() //初始化
    {
        if (TNManager.isHosting)
        {
            Invoke("host_tell_random_code", 0.5f);
        }
        hudai_boss = transform.FindChild("Tower").gameObject;//找到坦克子物体:炮台..
        ai_bullet_out_boss = transform.FindChild("Tower").FindChild("for_paodan_shoot"); //boss子弹出口
        ai_bullet_out_shoulei = transform.FindChild("for_shoulei_shoot");//boss手雷出口 
        max_round_pos1 = transform.FindChild("move_ways").FindChild("pos1");//路标点1
        max_round_pos2 = transform.FindChild("move_ways").FindChild("pos2");//路标点2
        max_round_pos3 = transform.FindChild("move_ways").FindChild("pos3");//路标点3
        max_round_pos4 = transform.FindChild("move_ways");
        creat_new_ways(false); //创建 敌人新的路线(新的 arraysd[])
    }
    void Update()
    {
        if (World_first_code != -1)
        {
            if (first_create)
            {
                min_player = find_the_closest_player();//找玩家
                first_create = false;
            }
            if (Event_clock_with_time._1s_ad)//如果 每秒
            {
                // Stamp plus offset, wrapped into 1 to 30: stamp 28 with offset 5 gives 3. A
                // different offset per spawn shifts this boss's timing against the shared clock.
                select_num_of_players = Event_clock_with_time.easy_to_modify_time(World_first_code);
                if (select_num_of_players % 5 == 0)
                {
                    min_player = find_the_closest_player();//找玩家
                }
                if (min_player != null)
                {
                    mindistance = Vector3.Distance(transform.position, min_player.transform.position);
                }
            }
            if (min_player != null)
            {
                auto_move();//自动移动
                auto_fire();
            }
        }
    }
    void change_way_to_go()//一开始进入时
    {
        // On stamps 6, 12, …, 30 with a player within 5 units, the boss heads straight to pos3.
        if (Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 6 == 0 && mindistance < 5.0f)
        {
            method = 3;
        }
    }
    void creat_new_ways(bool kaiguan)//敌人 动态路标点在变动 
    {
        if (kaiguan)
        {
            if (min_player != null)
            {
                // Turning the move_ways parent swings the child waypoints around so the new path
                // leads toward the player; false resets them to the boss's own orientation.
                max_round_pos4.LookAt(min_player.transform);//面朝player
            }     
        }
        else
        {
            max_round_pos4.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);  //ai炮台  跟随aimanager一起转
        }     
        arraysd[0] = transform.position;
        arraysd[1] = max_round_pos1.transform.position;
        arraysd[2] = max_round_pos2.transform.position;
        arraysd[3] = max_round_pos3.transform.position;
        method = 1;
    }

    void auto_move() //自动移动
    {
        change_way_to_go();
        distance = Vector3.Distance(transform.position, arraysd[method]);
        // y is zeroed so the boss only yaws toward the waypoint.
        ai_forward_poit = new Vector3(arraysd[method].x - transform.position.x, 0.0f, arraysd[method].z - transform.position.z);//路标点-AIObj.transform.position.z确定公共向量a
        ai_forward_point1 = Quaternion.LookRotation(ai_forward_poit); //计算角度
        // Within 13.5 units the waypoint counts as reached: 1 advances to 2, and reaching 2 or 3
        // plans again, which resets method to 1.
        if (distance > 13.5f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, ai_forward_point1, Time.deltaTime * 1.0f);//转弯转速
            if (boss_go_forward)
            {
                transform.Translate(Vector3.forward * Time.deltaTime * move_speed);
            }
        }
        else
        {
            if (method == 1) //如果选择方式为 1
            {
                method = 2; //选择方式为 2
            }
            else if (method == 2 || method == 3)
            {
                creat_new_ways(true);//改变方向
            }
        }
    }

    void auto_fire()
    {
        // Beyond 125 units the turret neither aims nor fires.
        if (mindistance > 125.0f)
        {
            return;
        }
        hudai_boss.transform.LookAt(new Vector3(min_player.transform.position.x, hudai_boss.transform.position.y, min_player.transform.position.z));//炮台 AI转向 面朝拨号器指向的玩家
        if (Event_clock_with_time._1s_ad)
        {
            // The host fires when the shifted stamp is a multiple of every_how_time; with offset 2
            // and the default 4, that is stamps 2, 6, 10, ….
            if (select_num_of_players % every_how_time == 0 & TNManager.isHosting) 
            {
                TNManager.Create(Bullet_Prefab, ai_bullet_out_boss.position, ai_bullet_out_boss.rotation,true); //发射子弹
            }
            // Uses the raw stamp, so each boss tries this once per 30-second cycle: it pauses 1.7
            // s, and the host throws the grenade after 1 s.
            if (Event_clock_with_time.i_stamp == 17 && mindistance < 75.0f)
            {
                if (SET_arg.misson_3_F == false)
                {
                    Sounds_of_NB_Paodan.Play();//绝招的声音
                }
                boss_go_forward = false;
                Invoke("continue_to_move", 1.7f);
                if (TNManager.isHosting)
                {
                    Invoke("fire_NB_shoulei", 1f);
                }
            }
        }
    }
    void fire_NB_shoulei()
    {
        TNManager.Create(BossShoulei, ai_bullet_out_shoulei.position, ai_bullet_out_shoulei.rotation, true);//发射绝招，手雷
    }
    void continue_to_move()
    {
        boss_go_forward = true;
    }

    GameObject find_the_closest_player()  //找出kuozhan内 最近的玩家
    {
        GameObject[] min_list = GameObject.FindGameObjectsWithTag("Player");
        if (min_list.Length == 0)
        {
            return null;
        }
        int value = 0;
        // Also overwrites mindistance. Ties keep the earlier player, and a null entry makes the
        // search return null.
        mindistance = Vector3.Distance(transform.position, min_list[0].transform.position);
        for (int i = 0; i < min_list.Length; i++)
        {
            if (min_list[i] == null)
                return null;
            float dis = Vector3.Distance(transform.position, min_list[i].transform.position);
            if (dis < mindistance)
            {
                mindistance = dis;//小与dis1时,替换  
                value = i;
            }
        }
        return min_list[value];
    }

    [TNet.RFC]
    void tell_client_random_code(int num)
    {
        World_first_code = num;
    }
    void host_tell_random_code()
    {
        World_first_code = Random.Range(0, 9);//广播 生成器
        // AllSaved stores the call so players joining later get the same offset.
        tno.Send("tell_client_random_code", TNet.Target.AllSaved, World_first_code);//广播 (时光保存 同步用) 
    }
    void OnCollisionEnter(Collision collision)
    {
        if (TNManager.isHosting && AD_bool)
        {
            // Player bullets are ignored; any other hit triggers a knockback broadcast, at most
            // one per 1.5 s.
            if (!collision.gameObject.CompareTag("PlayerBullet"))
            {
                tno.Send("back_off_now", TNet.Target.All, transform.position, transform.eulerAngles);
                AD_bool = false;
                Invoke("turn_flag_change", 1.5f);
            }
        }
    }
    void turn_flag_change()
    {
        AD_bool = true;
    }
    
    [TNet.RFC]
    void back_off_now(Vector3 pos, Vector3 rota)
    {
        // Every peer snaps to the host's pose before re-planning, which keeps the paths in step;
        // method 3 then sends the boss straight to pos3.
        transform.position = pos;
        transform.eulerAngles = rota;
        creat_new_ways(false);//改变方向
        method = 3;
    }
}
