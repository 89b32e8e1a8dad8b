/*
 * Drives a networked tank in two control schemes. In joystick mode, the setters feed turn and
 * speed input, PlayerMoveManager turns them into a move state and a per-frame yaw step, and only
 * changes of move state are broadcast, with a position and rotation snapshot. In touch mode, a
 * tapped point becomes a target that the tank rotates toward and drives to. Owner-only setup in
 * Awake wires the joystick, fire button, follow camera and audio listener, while remote copies are
 * corrected by RFCs. A periodic check resets the tank to its last grounded position if it tips
 * over or leaves a height band.
 */
using UnityEngine;

public class Player_control : TNBehaviour
{
	//移动速度
	private float move_speed = 10.0f;
	//转弯速度
	private float turnSpeed;
	private TNAutoSync tkt;	
	private float move_speed_for_anim;
	private char move_dir_signal;
	/// <summary>
	/// turn_accele and top_speed start at 10, and Update treats a turn input of exactly 10 as no
	/// input: it zeroes both move and turn state instead of running PlayerMoveManager.
	/// </summary>
	private float turn_accele = 10.0f;
	private float top_speed = 10.0f;
	[SerializeField]
	private GameObject camera_PreFabs;
	
	/// <summary>
	/// Assigned only on the owner's instance in Awake.
	/// </summary>
	public static Player_control local_player;//静态成员，为了easyTouch而使用
	
	private int move_state;
	
	private float py_turn_state;
	private int real_move_state = 0;
	private float real_py_turn_state;
	
	public float Turn_input{
		set{turn_accele = value;}
	}
	
	public float Speed_input{
		set{top_speed = value;}
	}
	
	public int Move_state{
		// Writes the same value into both fields, so Local_Player_Turn also reads it as degrees of
		// yaw added each frame.
		set{move_state = value;py_turn_state = value;}
	}
	public Vector3 Blank_test {
		set {
			blank_test = value;
		}
	}
	public Vector3 Move_target {
		set {
			forward_move_target = value;
		}
	}
	
	//触控模式下的目标位置
	public Vector3 forward_move_target = Vector3.zero;
	public Vector3 blank_test = Vector3.zero;
	
	public bool TMode_touch_control = false;
	public SmoothFollow1 camera_SmoothFollow;
	private GameObject camare_pos;
	private EasyJoystick torque_touch_control;
	public GameObject tank_show_signal;
	private GameObject camera_dir;
	private Listener_follow_player torque_camare_manger;
	private EasyButton fireBtn;
	/// <summary>
	/// Owner copies overwrite this in Awake with the spawn position; YY_solve_trouble_position then
	/// refreshes it while grounded.
	/// </summary>
	private Vector3 last_move_pos = new Vector3(39.0f,0,34.0f);
	private bool Tmode_control_disabled;
	private bool sync_not_important_pending = true;
	public GameObject AudioListener;
	private float a_Signal;
	private char direction_Signal;
	private float move_dis;
	private Vector3 relativePos;
	private Quaternion rotation;
	private Vector3 new_Vector3;
	private float pai_distance;
	
	
	void Awake()
	{
		// Touch mode can start only outside VS mode and when misson_4_F is set.
		TMode_touch_control = !SET_arg.VS_mode && SET_arg.misson_4_F;
		
		tkt = GetComponent<TNAutoSync>();
		tkt.updatesPerSecond = 5;
		// Starts at 5 updates per second; the invoke 9 s later adjusts that rate by player count.
		Invoke("update_sync_time_persecond",9f);
		if(tno.isMine)
		{
			local_player = this;
			torque_touch_control = GameObject.Find("/EasyTouch/joystick_a").GetComponent<EasyJoystick>();
			fireBtn = (EasyButton)GameObject.Find("/EasyTouch/button_stop").GetComponent("EasyButton");
			fireBtn.gameObject_auto_get = gameObject;
			camera_dir = (GameObject)Instantiate(tank_show_signal,transform.position,Quaternion.identity);
			camera_dir.SetActive(false);
			Tell_control_way_net();
			GameObject cams = (GameObject)Instantiate(camera_PreFabs,transform.position,Quaternion.identity);
			camera_SmoothFollow = (SmoothFollow1)cams.GetComponent("SmoothFollow1");
			AudioListener = GameObject.Find("/Audio_Listener");
			AudioListener.GetComponent<Listener_follow_player>().gameObjcet_to_follow = gameObject;
			camera_SmoothFollow.targetpos = AudioListener.transform.FindChild("for_camera_follow").transform;
			last_move_pos = transform.position;
			camare_pos = AudioListener.transform.FindChild("for_Touch_Mode_camera").gameObject;
			// Broadcasts the spawn position to every copy shortly after spawn, so each one's touch
			// target starts at the tank instead of a stale value.
			Invoke("stop_right_now",0.08f);
		}
	}
	
	
	void Update ()
	{
		if(!TMode_touch_control)
		{
			Local_Player_Move();
			Local_Player_Turn();
			
			if(tno.isMine)
			{
				if(turn_accele != 10.0f)
				{
					PlayerMoveManager();		
				}
				else
				{
					move_state = 0;
					py_turn_state = 0;
				}
				// Runs after PlayerMoveManager so the comparison sees this frame's move state.
				only_handle_change_sendRFC();
			}
		}
		else
		{
			TMode_Local_Player_Move();
		}
		
		// One-shot: the flag is cleared after the first send, and AllSaved lets later joiners
		// receive it too.
		if(sync_not_important_pending && Event_clock_with_time.i_stamp == 3)
		{
			tno.Send("YY_change_sync_not_important",TNet.Target.AllSaved,new object[0]);
			sync_not_important_pending = false;
		}
		
		YY_solve_trouble_position();
	}
	
	private void Local_Player_Move()//无rfc
	{
		switch(move_state)
		{
			case 1:
				// Forward uses 1.3 × move_speed, or 13 units/s, while reverse is 10 units/s.
				transform.Translate(new Vector3(0,0,1.3f)*move_speed*Time.deltaTime);
				break;
			case -1:
				transform.Translate(Vector3.back*move_speed*Time.deltaTime);
				break;
			case 0:
				break;
		}
	}
	
	private void Local_Player_Turn()//无rfc
	{
		if(py_turn_state == 0 )
			//如果当前转向值为0，不转弯
		{
			return ;
		}
		else
		{
		// py_turn_state already includes Time.deltaTime, so it is added directly to yaw as
		// degrees.
		turnSpeed = py_turn_state;
		new_Vector3 = transform.localEulerAngles;
		new_Vector3.y += turnSpeed;
		transform.localEulerAngles = new_Vector3;
		}
	}
	
	
	private void PlayerMoveManager()//无rfc
	{
		// Speed input below 0.12 in magnitude is a dead zone that stops the tank.
		a_Signal = Mathf.Abs(top_speed);
		direction_Signal = Player_move_dir(turn_accele,top_speed);
		
		if(a_Signal > 0.12)
		{	
			// Digits 1 and 3 are the upper quadrants and 2 and 4 the lower, so any input pointing
			// up drives forward and any input pointing down reverses; other characters leave
			// move_state unchanged.
			if(direction_Signal == 'W' || direction_Signal == '1' || direction_Signal =='3' )
			{
				move_state = 1;
			}
			else if(direction_Signal == 'S' || direction_Signal == '4' ||direction_Signal == '2' )
			{
				move_state = -1;
			}
		}
		else
		{
			move_state = 0;
		}
		player_turn_around_manger(turn_accele,direction_Signal);
	}
	
	
	private void player_turn_around_manger(float move_speed_for_anim_1,char direction_signal)
	{
		move_dis = Mathf.Abs(move_speed_for_anim_1);
		
		// Above 0.43 the tank turns at the full 75°/s; between 0.042 and 0.43 the rate scales
		// linearly, for example 0.215 gives 37.5°/s; below that it does not turn.
		if(move_dis > 0.43)
		{
			py_turn_state = 75f*Time.deltaTime*1.0f;
		}
		else if(move_dis > 0.042)
		{
			py_turn_state = 75f*Time.deltaTime*(move_dis/0.43f);
		}
		else
		{
			py_turn_state = 0;	
		}
		
		// Near-zero speed, or turn_by_direction off, takes the sign from the turn input. Otherwise
		// the quadrant decides, and when reversing 2 (back-right) turns negative and 4 (back-left)
		// positive, mirroring the steering.
		if(top_speed<0.12f && top_speed>-0.12f)
		{
			if(move_speed_for_anim_1 >=0)
			{
				py_turn_state = py_turn_state *1.0f;
			}
			else
			{
				py_turn_state = py_turn_state * (-1);	
			}
		}
		else if(SET_arg.turn_by_direction == false)
		{
			if(move_speed_for_anim_1 >=0)
			{
				py_turn_state = py_turn_state *1.0f;
			}
			else
			{
				py_turn_state = py_turn_state * (-1);	
			}
		}
		else
		{
			if(direction_signal == 'A'|| direction_signal == '3' || direction_signal == '2' )
			{
				py_turn_state = py_turn_state *-1.0f;
			}
			else if(direction_signal == 'D'|| direction_signal == '1' || direction_signal == '4' )
			{
				py_turn_state = py_turn_state *1.0f;
			}
		}
	}
	
	//0坦克前移
	//1、2、3、4（三角象限）A D的左右翻转。之前永远是前移，现在可选。
	private static char Player_move_dir(float x, float z)
	{
		char direction_t = '0';
		// x is the turn input and z the speed input. For example, x=0.5 and z=0.8 give about 1.01
		// rad, which is '1', while x=-0.5 and z=0.8 give about 2.13 rad, which is '3'.
		float z_angle = Mathf.Atan2(z,x);
		if(z_angle == 0)
		{
			direction_t = 'D';//D往右
		}
		else if(z_angle == (float)180.0/360.0*(2*3.14))
		{
			direction_t = 'A';//A往左
		}
		else if(z_angle == (float)(90/360.0*(2*3.14)))
		{
			direction_t = 'W';//往上
		}
		else if(z_angle == -(float)(90/360.0*(2*3.14)))
		{
			direction_t = 'S';//往下
		}//上下左右
		else if(z_angle>0 && z_angle < (float)90/360.0*(2*3.14))
		{
			direction_t = '1';//第一象限
		}
		else if(z_angle> -(float)90/360.0*(2*3.14) && z_angle<0)
		{
			direction_t = '2';//第四
		}
		else if(z_angle> (float)90/360.0*(2*3.14) && z_angle <(float)180/360.0*(2*3.14))
		{
			direction_t = '3';//第二
		}
		else if(z_angle> -(float)180/360.0*(2*3.14) && z_angle < -(float)90/360.0*(2*3.14))
		{
			direction_t = '4';//第三
		}
		else
		{
			direction_t = '0';
		}
		return direction_t;
	}
	
	
	private void YY_solve_trouble_position()
	{
		// Runs only on the owner, on ticks where the one-second flag is set and the stamp is a
		// multiple of 6.
		if(tno.isMine && Event_clock_with_time._1s_ad == true && Event_clock_with_time.i_stamp % 6 == 0)
		{
			
			float x_angle = Mathf.Abs(transform.eulerAngles.x);//提取出绝对值
			float z_angle = Mathf.Abs(transform.eulerAngles.z);
			float y_position = transform.position.y;
			// Euler angles come in 0–360, so they are folded to a tilt of 0–180; for example, 350
			// becomes 10.
			if(x_angle > 180)
			{
				x_angle = 360-x_angle;
			}
			if(z_angle >180)
			{
				z_angle = 360-z_angle;
			}
			if(x_angle > 40 || z_angle >50 || y_position<-1.5 || y_position>12)
			{
				transform.position = last_move_pos;
				transform.eulerAngles = new Vector3(0,0,0);
				transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("位置异常，重新定位");
			}
			else if(y_position < 0.16)
			{
				last_move_pos = transform.position;
			}
		}
	}
	
	[TNet.RFC]
	private void YY_change_sync_not_important()
	{
		tkt.isImportant = false;//the reason of false is let other player change the condition
	}
	
	private void only_handle_change_sendRFC()
	{
		if(move_state != real_move_state)
		{
			// Sent only to others and unsaved, so late joiners rely on the auto-sync for position.
			tno.Send("Y_change_infoW",TNet.Target.Others,new object[]{move_state,transform.position,transform.localEulerAngles});
			real_move_state = move_state;
			real_py_turn_state = py_turn_state;
		}
	}
	
	[TNet.RFC]
	public void Y_change_infoW(int move_state_1, Vector3 trans_p, Vector3 trans_eR)
	{
		transform.position = trans_p;
		transform.localEulerAngles = trans_eR;
		// Only the move state is applied from the message; the turn state is not part of it.
		move_state = move_state_1;
	}
	
	
	private void TMode_Local_Player_Move()
	{
		if(Tmode_control_disabled)
		{
			return ;
		}
		else
		{
			// A zero target means no tap has been made yet.
			if(forward_move_target != Vector3.zero)
			{
				pai_distance = Vector3.Distance(transform.position,forward_move_target);
				if(pai_distance > 0.5)
				{
					relativePos = new Vector3(forward_move_target.x -transform.position.x, 0, forward_move_target.z - transform.position.z);
					rotation = Quaternion.LookRotation(relativePos);
					// The tank turns gradually toward the target and moves along its own facing,
					// so it curves toward the point rather than jumping onto the line.
					transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 16);
					transform.Translate(new Vector3(0,0,1.3f)*move_speed*Time.deltaTime);
				}
				else
				{
					// Setting the target to its own position keeps the distance under 0.5, so the
					// tank stays idle until the next tap.
					forward_move_target = transform.position;
					if(tno.isMine && camera_dir!= null && camera_dir.activeInHierarchy)
					{
						camera_dir.SetActive(false);
					}
				}
			}
			
		}
	}
	
	////相机部分///////////////////////////////相机部分//////////////////////////////相机部分//////////////相机部分////////////////
	public void Camera_mode_switch(bool TMode_t)
	{
		// Stops first so no copy keeps driving toward an old target. OthersSaved lets late joiners
		// learn the mode, and tap movement stays disabled for 0.5 s until net_bug_fix re-anchors
		// the target.
		stop_right_now();
		tno.Send("Camera_mode_switch_RFC",TNet.Target.OthersSaved,new object[]{TMode_t});
		Tmode_control_disabled = true;
		Invoke("net_bug_fix",0.5f);
		if(TMode_t == true)
		{
			tkt.updatesPerSecond = 1;
		}
		else
		{
			tkt.updatesPerSecond = 5;
		}
		TMode_touch_control = TMode_t;
		SET_arg.misson_4_F = TMode_t;//全局变量也改变
		
		// Touch mode uses a high overhead camera of height 45 and distance 34 on the touch-mode
		// anchor.
		if(TMode_touch_control == true)
		{
			camera_SmoothFollow.targetpos = camare_pos.transform;
			camera_SmoothFollow.height = 45.0f;
			camera_SmoothFollow.distance = 34f;
			camera_SmoothFollow.lookatheight = 2.0f;
			camera_SmoothFollow.rotationDamping = SET_arg.camera_rotation_damping;
			torque_touch_control.reset();
			fireBtn.IsEnable = true;
		}
		else
		{
			Camera_mode_reset();
		}
	}
	
	[TNet.RFC]	
	private void Camera_mode_switch_RFC(bool TMode_t)
	{
		TMode_touch_control = TMode_t;
		Tmode_control_disabled = true;
		Invoke("net_bug_fix",0.5f);
		if(TMode_t == true)
		{
			tkt.updatesPerSecond = 1;
		}
		else
		{
			tkt.updatesPerSecond = 5;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Restores the joystick-mode camera from the SET_arg settings and disables the button that
	/// touch mode enabled.
	/// </summary>
	private void Camera_mode_reset()
	{
		camera_SmoothFollow.targetpos = AudioListener.transform.FindChild("for_camera_follow").transform;
		camera_SmoothFollow.height = SET_arg.camera_height;
			camera_SmoothFollow.distance = SET_arg.camera_distance;
			camera_SmoothFollow.lookatheight = SET_arg.camera_lookat_height;
			camera_SmoothFollow.rotationDamping = SET_arg.camera_rotation_damping;
			torque_touch_control.beginTouch = true;
		torque_touch_control.reset();
		fireBtn.IsEnable = false;
	}
	
	public void TMode_when_touch_sendRFC(Vector3 touchPos)//无rfc
	{

		// The current position is sent along so remote copies snap to it before heading to the new
		// target.
		tno.Send("TMode_touch_info",TNet.Target.Others,new object[]{touchPos,transform.position});
		forward_move_target = touchPos;
		Touch_Point_show();
	}
	[TNet.RFC]
	private void TMode_touch_info(Vector3 forw_tar,Vector3 tran_vec)
	{
		transform.position = tran_vec;
		forward_move_target = forw_tar;
	}
	
	public void Touch_Point_show()
	{
		// camera_dir exists only on the owner, so this must run on the owner's instance.
		camera_dir.SetActive(true);
		camera_dir.transform.position = forward_move_target;
	}
	
	public void stop_right_now()
	{
		if(tno.isMine)
		{
			// Target All includes the sender, so the owner's own copy also snaps its target
			// through TMode_RFC_stop.
			tno.Send("TMode_RFC_stop",TNet.Target.All,new object[]{transform.position});
			camera_dir.SetActive(false);
		}
	}
	
	[TNet.RFC]
	private void TMode_RFC_stop(Vector3 trans_sp)
	{
			transform.position = trans_sp;
			forward_move_target = trans_sp;
	}
	
	public void Tell_control_way_net()
	{
		// Re-sent on respawn so other players have the current scheme.
		tno.Send("tell_control_measure",TNet.Target.OthersSaved,new object[]{TMode_touch_control});
	}
	
	[TNet.RFC]
	private void tell_control_measure(bool Tmode_t)
	{
		TMode_touch_control = Tmode_t;
	}
	
	private void net_bug_fix()
	{
		// Re-anchoring the target to the current position stops tap movement from resuming toward
		// a target set before the mode switch.
		forward_move_target = transform.position;
		Tmode_control_disabled = false;
	}
	
	//根据玩家人数调整同步频率
	private void update_sync_time_persecond()
	{
		
		// One player gets 6 updates per second, more than two players get 4, and exactly two keep
		// 5. Tap mode keeps its own rate of 1.
		if(TMode_touch_control)
		{
			return;
		}
		if(TNManager.players.Count == 1)
		{
			tkt.updatesPerSecond += 1;
		}
		else if(TNManager.players.Count > 2)
		{
			tkt.updatesPerSecond -= 1;	
		}
	}
}
