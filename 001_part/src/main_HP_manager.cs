/*
 * Tracks each tank's health and lives, shows them on the owner's UI, and runs death, respawn and
 * game over. HP_change broadcasts the calling copy's HP plus a delta to every copy, and each copy
 * recomputes HP, clamps it to the maximum and runs the death path. In VS mode the tank respawns
 * after 4 s and scores are updated. Otherwise a life is spent at each respawn, and with one life
 * left the tank is disabled and the camera moves to another player. Stage carry-over lives in
 * SET_arg, with -100 meaning nothing is saved.
 */
using UnityEngine;

public class main_HP_manager : TNBehaviour
{
	//血量  最大血量
	public int HP;
	public int HP_max;
	public Transform Boom;//爆炸效果
	public GameObject Audio_boom;//爆炸声音
	
	//共享相关信息
	public Screen_Message_Manger Screen_Messages;
	private UISlider HP_slider;
	public int life;
	private UILabel life_white;
	private GameObject UI_Joystick;
	private GameObject tank_single;
	public bool dead_died_updated;
	private vs_mode_control VS_manger_t;
	private GameObject VS_pos;
	private GameObject zhunxing_tank;
	private float state_wait;
	
	/// <summary>
	/// False from death until 6 s after respawn, during which HP_change sends nothing.
	/// </summary>
	public bool dont_move_able = true;
	
	
	void Awake()
	{
		if(GameObject.Find("/VS_Manger") != null)
		{
			VS_manger_t = GameObject.Find("/VS_Manger").GetComponent<vs_mode_control>();
		}
		if(SET_arg.VS_mode)
		{
			HP = 130;
		}
		else
		{
			// VS mode uses a fixed 130; otherwise base_HP is reduced by 50 unless
			// use_garage_rugged_2_F is set.
			HP = SET_arg.use_garage_rugged_2_F == true?(SET_arg.base_HP):(SET_arg.base_HP-50);
		}
		
		HP_max = HP;//最大血量即初始血量
		
		Screen_Messages= GameObject.Find("/UI Root/Panel_normal_control/Label_Message").GetComponent<Screen_Message_Manger>();
		HP_slider = GameObject.Find("/UI Root/Panel_normal_control/Panel_blood/Progress Bar Blood").GetComponent<UISlider>();
		UI_Joystick = GameObject.Find("/EasyTouch");
		tank_single = transform.FindChild("Sigle").gameObject;
		life = SET_arg.extra_life == true?(SET_arg.base_life+2):(SET_arg.base_life);//注入生命值，增加两条生命
		life_white = GameObject.Find("/UI Root/Panel_normal_control/Panel_blood/Label_lifes").GetComponent<UILabel>();
		zhunxing_tank = transform.FindChild("zhun_xin").gameObject;
		if(tno.isMine)
		{
			refresh_player_life();
			refresh_player_HP();
			// Delayed to 0.8 s, so carried-over stage data overwrites the initial values set
			// above.
			Invoke("load_HP_PaoDan_data_from_last_stage",0.8f);
			GameObject.Find("/UI Root/Panel_normal_control/Panel_blood/Progress Bar Blood/Label_blood_Num").GetComponent<pregress_bar_babel_control>().YY_progress_bar_label_control();
			try
			{
				// If this lookup throws, state_wait keeps its default of 0 and the hints below are
				// timed from zero.
				state_wait = GameObject.Find("/UI_NGUI_Manger").GetComponent<UI_player_control>().state_show_time;
			}
			catch
			{
			}
			if(Application.loadedLevelName != "level_1")
			{
				if(Application.loadedLevelName == "level_2")
				{
					Invoke("tell_how_to_play",state_wait+12);
				}
				if(SET_arg.has_crosshair == false)
				{
					zhunxing_tank.SetActive(false);
					Invoke("invoke_tell_buy_zhunxin",state_wait+1.0f);
				}
			}
			
			Invoke("clear_memory",0.2f);
		}
	}
	
	void Start()
	{
		if(tno.isMine)
		{
			// Saved so players who join later receive this tank's starting HP, max and lives.
			tno.Send("Tell_max_HP",TNet.Target.OthersSaved, new object[]{HP,HP_max,life});
			if(SET_arg.VS_mode)
			{
				VS_pos = GameObject.Find("/REVIVE_POSITION");		
			}
			
		}
	}
	
	//  Other player who target main_tank,it can use program to compute out HP change,but tell others to change is more
	//light about net
	public void HP_change(int addOrMinus,int killForm)
	{
		if(dont_move_able == true)
		{
			// Sends the sender's HP value, not just the delta, so every copy ends at the same
			// number.
			tno.Send("Net_HP_change",TNet.Target.All,new object[]{HP,addOrMinus,killForm});
		}
	}
	
	[TNet.RFC]
	private void Net_HP_change(int per_HP,int Plus_num,int killForm)
	{
		if(killForm == tno.ownerID)//如果自身造成的，不执行。节省资源
		{
			return;
		}
		else
		{
			// Example: per_HP 100 with -30 gives 70; per_HP 100 with +50 and a max of 130 gives
			// 150, clamped to 130.
			HP = per_HP + Plus_num;
			//如果增加HP，检测MAX
			if(HP>HP_max)
			{
				HP = HP_max;
			}
			if(tno.isMine)
			{
				//减血震动
				if(Plus_num<0)
				{
					if(SET_arg.misson_1_F)
					{
						Handheld.Vibrate();
					}
				}
				else if(Plus_num>0)
				{
					if(!SET_arg.misson_3_F)
					{
						transform.FindChild("for_music").FindChild("reload").GetComponent<AudioSource>().Play();
					}
					Screen_Messages.toast_msg("血量增加"+Plus_num);
				}
				
				refresh_player_HP();
			}
			//死亡处理
			else if(HP <= 0 && !SET_arg.VS_mode)//如果是其他玩家，提示死亡
			{
				Screen_Messages.toast_msg("[b]<"+TNManager.GetPlayer(tno.ownerID).name+">[/b]  已死亡!");
			}
			// Runs on every copy, so each plays the death effect and schedules its own revive.
			if(HP <= 0)
			{
				transform.GetComponent<Player_control>().stop_right_now();
				if(SET_arg.VS_mode)
				{
					player_dead_show();
					Invoke("player_revive",4.0f);
					if(tno.isMine)
					{
						Screen_Messages.toast_msg("你被  [b]<"+TNManager.GetPlayer(killForm).name+">[/b]  杀死了！稍后复活");
						clear_memory();
					}
					else
					{
						Screen_Messages.toast_msg("[b]<"+TNManager.GetPlayer(killForm).name+">[/b]  杀死了  [b]<"+TNManager.GetPlayer(tno.ownerID).name+">[/b]!");	
					}
					if(VS_manger_t != null)
					{
						VS_manger_t.add_score(killForm,true);
						VS_manger_t.add_score(tno.ownerID,false);
						VS_manger_t.update_my_score_labels();
					}
				}
				else if(life>=2)
				{
					player_dead_show();
					Invoke("player_revive",3.0f);
					if(tno.isMine)
					{
						Screen_Messages.toast_msg("您已死亡,稍后复活");
					}
				}
				else if(life<=1)
				{
					// The last life drops to 0 and the object is deactivated, so no revive
					// follows.
					life -= 1;
					if(tno.isMine)
					{
						refresh_player_life();
						Screen_Messages.toast_msg("游戏结束，请再接再厉！");
						Invoke("I_died_see_others",3.0f);
					}
					else
					{
						Screen_Messages.toast_msg("[b]<"+TNManager.GetPlayer(tno.ownerID).name+">[/b]  已战死沙场！");
					}
					dead_died_updated = true;
					player_dead_show();
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void refresh_player_HP()
	{
		if(HP >= 0)
		{
			// The cast avoids integer division; 65 of 130 gives 0.5.
			HP_slider.value = (float)HP/HP_max;
		
		}
		else
		{
			HP_slider.value = 0;
		}
	}

	
	[TNet.RFC]
	private void Tell_max_HP(int HP_t,int HP_max_t,int life_t)
	{
		HP = HP_t;
		HP_max = HP_max_t;
		life = life_t;
	}
	
	public void refresh_player_life()
	{
		life_white.text = "X"+life.ToString();
	}
	
	private void player_dead_show()
	{
		Instantiate(Boom,transform.position,transform.rotation);
		if(SET_arg.misson_3_F == false)
		{
			Instantiate(Audio_boom,transform.position,transform.rotation);
		}
		transform.FindChild("Main_Obj").gameObject.SetActive(false);
		dont_move_able = false;
		if(tno.isMine)
		{
			transform.FindChild("zhun_xin").gameObject.SetActive(false);
			UI_Joystick.SetActive(false);
			if(SET_arg.VS_mode)
			{
				// Owner only, in VS mode; the move happens 2 s after death, before the 4 s revive.
				Invoke("vs_mode_revive_at_my_position",2);
			}
		}
	}
	
	
	
	//VS模式下在复活点复活
	private void vs_mode_revive_at_my_position()
	{
		if(VS_pos != null)
		{
			// Moves only if no tank on the Players layer is within 11.5 units of the spawn point;
			// otherwise the tank revives where it died.
			Collider[] my_coliders = Physics.OverlapSphere(VS_pos.transform.position,11.5f,1 << LayerMask.NameToLayer("Players"));
			if(my_coliders.Length == 0)
			{
				transform.position = VS_pos.transform.position;
				transform.localEulerAngles = VS_pos.transform.localEulerAngles;
				tno.Send("vs_mode_syc_revive_pos",TNet.Target.Others, new object[]{transform.position,transform.localEulerAngles});
			}
		}
	}
	
	[TNet.RFC]	
	private void vs_mode_syc_revive_pos(Vector3 tran_p,Vector3 tran_r)
	{
		transform.position = tran_p;
		transform.localEulerAngles = tran_r;
	}
	
	private void player_revive()
	{
		transform.FindChild("Main_Obj").gameObject.SetActive(true);
		tank_single.SetActive(true);
		// Revive always resets the bullet type to 1.
		transform.GetComponent<pao_dan_shoot>().aim_type = 1;
		HP = HP_max;
		if(!SET_arg.VS_mode)
		{
			life = life -1;
		}
		if(tno.isMine)
		{
			UI_Joystick.SetActive(true);
			refresh_player_HP();
			refresh_player_life();
			if(SET_arg.has_crosshair == true)
			{
				transform.FindChild("zhun_xin").gameObject.SetActive(true);
			}
			transform.GetComponent<Player_control>().Tell_control_way_net();
		}
		// The marker stays visible and damage stays ignored for 6 s after revive.
		Invoke("disable_tank_single",6.0f);
	}
	
	private void disable_tank_single()
	{
		dont_move_able = true;
		tank_single.SetActive(false);
	}
	
	private void I_died_see_others()
	{
		// With an empty player list it stops; with no tagged tanks it retries every 2.5 s, then
		// follows the first one found.
		if(TNManager.players.Count==0)
		{
			return;
		}
		GameObject[] helpfuls=GameObject.FindGameObjectsWithTag("Player");
		if(helpfuls.Length==0)
		{
			Invoke("I_died_see_others",2.5f);
		}
		else if(helpfuls.Length > 0)
		{
			//后期相机调整
			if(GameObject.Find("/UI Root/Panel_normal_control/Button_config"))
			{
			GameObject.Find("/UI Root/Panel_normal_control/Button_config").SetActive(false);
			}
			GameObject.Find("/Audio_Listener").GetComponent<Listener_follow_player>().gameObjcet_to_follow = helpfuls[0];//取一个玩家给AudioListener跟随
			GameObject.Find("/UI Root/Panel_dead_show").GetComponent<UIPanel>().alpha = 1.0f;
			Player_control temp_pc = transform.GetComponent<Player_control>();
			temp_pc.camera_SmoothFollow.targetpos = temp_pc.AudioListener.transform;
			temp_pc.camera_SmoothFollow.height = 43.0f;
			temp_pc.camera_SmoothFollow.distance = 35.0f;
			temp_pc.camera_SmoothFollow.rotationDamping = SET_arg.camera_rotation_damping;
			temp_pc.camera_SmoothFollow.lookatheight = 0.7f;
			temp_pc.camera_SmoothFollow.heightDamping = 1.0f;
			GameObject.Find("/UI Root/Panel_normal_control/Label_cd").SetActive(false);
			GameObject.Find("/UI Root/Panel_normal_control/Label_cd_shoulei").SetActive(false);
		}
	}
	
	
	//保存关卡数据
	public void set_HP_PaoDan_data_passed_stage()
	{
		SET_arg.passed_stage_HP = HP;
		SET_arg.passed_stage_life = life;
		SET_arg.passed_stage_bullet_type = transform.GetComponent<pao_dan_shoot>().aim_type;
	}
	private void load_HP_PaoDan_data_from_last_stage()
	{
		// -100 marks no saved stage data.
		if(SET_arg.passed_stage_bullet_type != -100)
		{
			HP = SET_arg.passed_stage_HP;
			//恢复部分血量
			HP = HP+120>HP_max?HP_max:(HP+120);
			life = SET_arg.passed_stage_life;
			// At most one life left is raised to 2, and zero or fewer also resets the saved bullet
			// type to 1.
			if(life<=1)
			{
				if(life <= 0)
				{
					SET_arg.passed_stage_bullet_type = 1; 
				}
				life = 2;
			}
			Invoke("invoid_tell_HP_add",state_wait+0.5f);
			transform.GetComponent<pao_dan_shoot>().aim_type = SET_arg.passed_stage_bullet_type;
			tno.Send("tell_others_my_HP_PaoDan_data",TNet.Target.OthersSaved,new object[]{HP,life,SET_arg.passed_stage_bullet_type});
			refresh_player_HP();
			refresh_player_life();
			// Clearing afterwards stops the same data from being loaded twice.
			clean_Passed_stage_HP_PaoDan_data();
			//约定，-100为无效数字
		}
	}
	
	[TNet.RFC]
	private void tell_others_my_HP_PaoDan_data(int HP_t,int life_t,int Bullet_type_t)
	{
		HP = HP_t;
		life = life_t;
		transform.GetComponent<pao_dan_shoot>().aim_type = Bullet_type_t;
	}
	
	public void clean_Passed_stage_HP_PaoDan_data()
	{
		SET_arg.passed_stage_HP = -100;
		SET_arg.passed_stage_life = -100;
		SET_arg.passed_stage_bullet_type = -100;
	}
	
	private void invoid_tell_HP_add()
	{
		Screen_Messages.toast_msg("<过关奖励>：你的血量或人数略有增加！");
	}
	
	//////////////////////////////////////瞄准相关
	private void invoke_tell_buy_zhunxin()
	{
		Screen_Messages.toast_msg("你的<准星瞄准器>已损坏");
		Screen_Messages.toast_msg("<准星瞄准器>会在屏幕上显示炮弹发射方向！");
		Screen_Messages.toast_msg("请进入游戏商城兑换新的瞄准器(免费)");
		Invoke("show_what_is_zhunxin",8.0f);
	}
	
	
	private void show_what_is_zhunxin()
	{
		// Fourteen toggles one second apart; an even count leaves the crosshair in its starting
		// state.
		Invoke("flick_zhunxin",1.0f);
		Invoke("flick_zhunxin",2.0f);
		Invoke("flick_zhunxin",3.0f);
		Invoke("flick_zhunxin",4.0f);
		Invoke("flick_zhunxin",5.0f);
		Invoke("flick_zhunxin",6.0f);
		Invoke("flick_zhunxin",7.0f);
		Invoke("flick_zhunxin",8.0f);
		Invoke("flick_zhunxin",9.0f);
		Invoke("flick_zhunxin",10.0f);
		Invoke("flick_zhunxin",11.0f);
		Invoke("flick_zhunxin",12.0f);
		Invoke("flick_zhunxin",13.0f);
		Invoke("flick_zhunxin",14.0f);
	}
	
	
	private void flick_zhunxin()
	{
		if(zhunxing_tank.activeInHierarchy)
		{
			zhunxing_tank.SetActive(false);
		}
		else
		{
			zhunxing_tank.SetActive(true);
		}
	}
	
	//减少内存里面的历史资源
	private void clear_memory()
	{
		System.GC.Collect();//把NULL资源归还内存
	}
	
	
	public void tell_how_to_play()
	{
		Screen_Messages.toast_msg("滑动摇杆使坦克移动！");
		Screen_Messages.toast_msg("可以一边向前，一边转弯，注意摇杆左右力度");
		Screen_Messages.toast_msg("左右力度越大，  转弯越快！");
		Screen_Messages.toast_msg("摇杆的黑色十字线，帮我们准确定位摇杆中心");
		Screen_Messages.toast_msg("在准星对准敌人的瞬间，按发射按钮进行攻击");
	}
}
