/*
 * Drives one enemy tank. It stays idle until a random code arrives: after 1.6 s the host picks one
 * from 0 to 8 and sends it to every peer. After that each peer finds the closest object tagged
 * Player. On one-second clock ticks it updates the target, the distance and a line-of-sight
 * raycast. When a player comes within 150, the host sends begin_move, and the tank then drives a
 * four-point loop near its spawn, turns the turret toward the player and fires. Only the host
 * creates rockets and destroys the tank.
 */
using UnityEngine;

///<数据包说明>
///<tell_client_random_code>这个函数的信息要在1.5秒内发送完毕,因为场景里有个随机激活attack的gameobject
///</数据包说明>
//客户端只运行RFC,不主动执行host端的函数,确保相同

public class ai_TankMouse_thinking : TNBehaviour
{

	public GameObject rocket_pref;

	/// <summary>
	/// Row index into SET_arg.crazy_lockOn_unit. Column 2 is parsed as the move speed and column 5
	/// as the fire-interval divisor.
	/// </summary>
	public int ai_diff = 3;
	int clock_count = 1;//精确定位的秒数
	int random_code = -1;//主机选出的随机码
	bool thinking = true;//本地初始化时使用
	int ray_result;
	GameObject cur_player;//ai感知到的player
	float far_or_near;//ai与player的距离
	Transform for_paodan_place;
	GameObject tower;//炮塔模型
	bool move_started;//可以开始移动
	Y_auto_sync auto_sync;

	/// <summary>
	/// Points are flattened to y = 0 and offset from the spawn point: 1 at (+10, -30), 2 at (+40,
	/// -30), 3 at (+23, 0). An even random code swaps points 1 and 2.
	/// </summary>
	Vector3[] way_points = new Vector3[4];
	Quaternion[] way_rotations = new Quaternion[4];
	/// <summary>
	/// Starting at 1 makes the first leg head away from the spawn point.
	/// </summary>
	int way_index = 1;
	float way_distance;
	Vector3 ray_start;
	Vector3 ray_dir;

	bool first_near = true;
	bool can_move = true;



	//////////////////////////////ai_move

	void Awake()
	{
		for_paodan_place = transform.FindChild("Tower").FindChild("for_paodan_shoot");
		auto_sync = GetComponent<Y_auto_sync> ();
		way_points [0] = new Vector3 (transform.position.x, 0, transform.position.z);
		way_points [1] = new Vector3 (way_points [0].x + 10, 0, way_points [0].z - 30);
		way_points [3] = new Vector3 (way_points [0].x + 23, 0, way_points [0].z);
		way_points [2] = new Vector3 (way_points [0].x + 40, 0, way_points [0].z - 30);
		if (TNManager.isHosting) {
			// Until this call fires, random_code stays -1 and Update does nothing on any peer.
			Invoke ("host_tell_random_code", 1.6f);
		}
		tower = transform.FindChild ("Tower").gameObject;


	}

	void host_tell_random_code ()
	{
		// The upper bound is exclusive, so codes run from 0 to 8.
		random_code = Random.Range (0, 9);//此处发送的包不影响ai移动的精确定位
		// AllSaved also delivers the code to peers that join later. The host runs the RFC as well,
		// so the waypoint swap happens there too.
		tno.Send ("tell_client_random_code", Target.AllSaved, random_code);
	}



	//每帧执行一次该函数 //主机运行

	void Update ()
	{
		if (random_code != -1) {

			if (thinking) {//只执行一次该函数
				cur_player = find_the_closest_player ();
				thinking = false;
			}

			// The modulo checks below reuse clock_count from the last tick on frames without a
			// tick.
			if (Event_clock_with_time._1s_ad) {
				clock_count=Event_clock_with_time.easy_to_modify_time(random_code);


				if (clock_count % 5 == 0) {//clock_count值是由本地的硬件时间根据random_code计算获得的
					cur_player = find_the_closest_player ();
				} 

				if (cur_player != null) {
					far_or_near = Vector3.Distance (transform.position, cur_player.transform.position);
				}
			}

			if (cur_player != null) {
					
					// Only on the first approach within 153 does this turn on Y_auto_sync with a
					// 3-second timeout. It is called directly, so it runs only on this peer.
					if (first_near && far_or_near < 153) {
						change_sync_per_second (true, 3);
						first_near = false;
					}

					// Only the host decides when to start. Clients set move_started only through
					// the begin_move RFC.
					if (!move_started && TNManager.isHosting && far_or_near < 150) {
						tno.Send ("begin_move", Target.All);
						move_started = true;
					}

					if (move_started) {
						if (Event_clock_with_time._1s_ad && clock_count % 2 == 0) {
							ray_result = find_wrong_pos_or_right_pos ();
						}
						auto_move_and_fire ();
					}

					// first_near is false only after an approach, so a tank that spawns far away
					// is not removed at once.
					if (!first_near && far_or_near > 350 && TNManager.isHosting) {
						TNManager.Destroy (gameObject);
					}
			}
		}
	}




	/// <summary>
	/// Seeds far_or_near with the first player's distance and keeps any strictly smaller one, so
	/// ties keep the earlier index. For distances 80, 50 and 120 it returns index 1 and leaves
	/// far_or_near at 50. A null entry anywhere returns null.
	/// </summary>
	GameObject find_the_closest_player ()
	{
		GameObject[] findplayer = GameObject.FindGameObjectsWithTag ("Player");
		if (findplayer.Length == 0) {
			return null;
		}
		int player_num = 0;
		if (findplayer [0] != null) {
			far_or_near = Vector3.Distance (transform.position, findplayer [0].transform.position);
		}
		for (int i = 0; i < findplayer.Length; i++) {
			if (findplayer [i] == null) {
				return null;
			}
			float distance = Vector3.Distance (transform.position, findplayer [i].transform.position);
			if (distance < far_or_near) {
				far_or_near = distance;
				player_num = i;
			}
		}
		return findplayer [player_num];
	}

	/// <summary>
	/// Casts a flat ray, at height 1, from the muzzle point toward the player, 160 long. It returns
	/// 1 for the Players layer and 2 for Enemy_AI, the negated truncated distance to any other hit
	/// object's origin (42.7 gives -42), and 0 for no hit.
	/// </summary>
	int find_wrong_pos_or_right_pos ()
	{
		ray_start = new Vector3 (for_paodan_place.transform.position.x, 1, for_paodan_place.transform.position.z);
		ray_dir = new Vector3 (cur_player.transform.position.x - for_paodan_place.transform.position.x, 0, cur_player.transform.position.z - for_paodan_place.transform.position.z);
		RaycastHit hit;
		if (Physics.Raycast (ray_start, ray_dir, out hit, 160)) {
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer ("Players")) {
				return 1;
			} else if (hit.collider.gameObject.layer == LayerMask.NameToLayer ("Enemy_AI")) {
				return 2;
			} else if (hit.collider != null) {
				return (int)(-1 * Vector3.Distance (hit.collider.transform.position, transform.position));
			} else {
				return 0;
			}
		} else {
			return 0;
		}
	}

	[RFC]
	void change_sync_per_second (bool open_or_close, float second)
	{
		Y_auto_sync sync_computer = GetComponent<Y_auto_sync> ();
		if (open_or_close) {
			sync_computer.enabled = true;
			sync_computer.Sync_C_timeout = second;
		} else {
			sync_computer.enabled = false;
		}
	}


	[RFC]
	void begin_move ()
	{
		// Runs on every peer through the RFC, so all of them start moving together.
		move_started = true;
		if (!SET_arg.misson_3_F) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	void auto_move_and_fire ()
	{
		// All four headings are recomputed each frame, though only way_index's is used below.
		way_rotations [0] = Quaternion.LookRotation (new Vector3 (way_points [0].x - transform.position.x, 0, way_points [0].z - transform.position.z));
		way_rotations[1] = Quaternion.LookRotation (new Vector3 (way_points [1].x - transform.position.x, 0, way_points [1].z - transform.position.z));
		way_rotations[2] = Quaternion.LookRotation (new Vector3 (way_points [2].x - transform.position.x, 0, way_points [2].z - transform.position.z));
		way_rotations[3] = Quaternion.LookRotation (new Vector3 (way_points [3].x - transform.position.x, 0, way_points [3].z - transform.position.z));

		way_distance = Vector3.Distance (transform.position, way_points [way_index]);
		// Within 1 unit of a point, the index steps 1 → 2 → 3 → 0 → 1.
		if (way_distance > 1) {
			transform.rotation = Quaternion.Lerp (transform.rotation, way_rotations [way_index], Time.deltaTime * 5);
			if (can_move) {
				// Translate moves along the current heading while the Lerp turns it, so the path
				// curves into each point.
				transform.Translate (Vector3.forward * Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[ai_diff,2]));
			}
		} else {
			way_index++;
			if (way_index > 3) {
				way_index = 0;
			}
		}
		tower.transform.LookAt (cur_player.transform);
		// Fires only on a tick where the last raycast saw a player. If column 5 is 3, that means
		// counts 3, 6, 9 and so on.
		if (Event_clock_with_time._1s_ad && ray_result == 1 && clock_count % (int.Parse (SET_arg.crazy_lockOn_unit [ai_diff, 5])) == 0) {
			fire_now ();
		}
	}

	void fire_now ()
	{
		// Halts forward motion for 0.5 s. Turning and turret aim continue.
		can_move = false;
		// Clients run this too and only pause. Only the host within 135 creates the rocket.
		if (TNManager.isHosting && far_or_near < 135) {
			TNManager.Create (rocket_pref, for_paodan_place.position, for_paodan_place.rotation);
		}
		Invoke ("move_after_fire", 0.5f);
	}

	void move_after_fire ()
	{
		can_move = true;
	}

	[RFC]
	void tell_client_random_code (int code)
	{
		random_code = code;
        // Receiving the code forces an immediate state sync.
        auto_sync.Sync_right_now();

		// Re-anchors the loop at the current position, with points 1 and 2 swapped compared with
		// Awake.
		if (random_code % 2 == 0) {
			way_points [0] = new Vector3 (transform.position.x, 0, transform.position.z);
			way_points [2] = new Vector3 (way_points [0].x + 10, 0, way_points [0].z - 30);
			way_points [3] = new Vector3 (way_points [0].x + 23, 0, way_points [0].z);
			way_points [1] = new Vector3 (way_points [0].x + 40, 0, way_points [0].z - 30);
		}
	}
    

}
