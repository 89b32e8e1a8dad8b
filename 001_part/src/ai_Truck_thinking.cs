/*
 * Drives an enemy truck that uses Event_clock_with_time.i_stamp directly instead of a shared
 * random code. Once a player is within 140 and a raycast on an even tick sees them, the truck
 * keeps driving a waypoint path laid out by child transforms. On every tick it also spawns
 * truck_pref on the host, until it has fired 14 times. On the host, collisions send back_off_now
 * to every peer, and from the third one on they also send stop_move_like_dead.
 */
using UnityEngine;

///<数据包说明>
///<stop_move_like_dead>这个函数的信息要在1.5秒内发送完毕,因为场景里有个随机激活的爆炸gameobject
///<back_off_now>这个函数的信息要在1.5秒内发送完毕,因为场景里有个随机激活的爆炸gameobject
///</数据包说明>
//客户端只运行RFC,不主动执行host端的函数,确保相同

public class ai_Truck_thinking : TNBehaviour {

	public GameObject truck_pref;

	int ray_result;

	/// <summary>
	/// Set once by a successful raycast and never cleared, so movement and firing continue even
	/// when the line of sight is lost.
	/// </summary>
	bool player_seen = false;
	GameObject cur_player;
	float far_or_near;
	Transform for_shoot;
	Transform for_can_see_player;
	Transform pos1;
	Transform pos2;
	Transform pos3;
	/// <summary>
	/// The parent of pos1 to pos3. Rotating it swings all three waypoints around the truck.
	/// </summary>
	Transform move_ways;
	int hit_count;
	int clock_count=1;
	int fire_count;
	float way_distance;
	bool thinking=true;

	Vector3 way_dir;
	Quaternion way_rotation;

	Vector3[] way_points = new Vector3[4];
	int way_index=1;

	public int move_speed=16;


	void Awake ()
	{
		for_shoot = transform.FindChild("for_shoot");
		for_can_see_player = transform.FindChild("for_can_see_player");
		pos1 = transform.FindChild ("move_ways").FindChild("pos1");
		pos2 = transform.FindChild ("move_ways").FindChild("pos2");

		pos3 = transform.FindChild ("move_ways").FindChild("pos3");
		move_ways = transform.FindChild ("move_ways");

		// Snapshots the waypoint positions with move_ways reset to zero local rotation.
		creat_new_ways(false);
	}
		

	//每帧执行一次该函数 //主机运行

	void Update ()
	{
		if (thinking) {
			cur_player = find_the_closest_player ();
            thinking = false;
		}

		if (Event_clock_with_time._1s_ad) {
			clock_count=Event_clock_with_time.i_stamp;

			if (clock_count % 5 == 0) {
				cur_player = find_the_closest_player ();
			} 

			if (cur_player != null) {
				far_or_near = Vector3.Distance (transform.position, cur_player.transform.position);
			}
		}

		if (cur_player != null && far_or_near < 140) {
				// Raycasts only until the first sighting, on even tick stamps.
				if (!player_seen && Event_clock_with_time._1s_ad && Event_clock_with_time.i_stamp % 2 == 0) {
					ray_result = find_wrong_pos_or_right_pos ();
					if (ray_result == 1) {
						player_seen = true;
					} 
				}

				if (player_seen) {
					// fire_count above 13 stops both moving and firing. A value of 100 from
					// stop_move_like_dead also lands here.
					if (fire_count > 13) {
						return;
					}
					auto_move ();
					auto_fire ();
				}
		}
	}

	/// <summary>
	/// Same closest-player search as the other AIs, but over Event_clock_with_time.players_list. It
	/// also updates far_or_near.
	/// </summary>
	GameObject find_the_closest_player () {
		GameObject[] findplayer = Event_clock_with_time.players_list;
		if (findplayer.Length == 0) {
			return null;
		}
		int player_num = 0 ;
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
	/// Turns for_can_see_player toward the player. It then casts a flat ray, 160 long, from that
	/// point at the truck's height and returns the same codes as the tank version.
	/// </summary>
	int find_wrong_pos_or_right_pos () {
		if (cur_player != null) {
			for_can_see_player.LookAt (cur_player.transform);
		}
		Vector3 now_pos = new Vector3 (for_can_see_player.transform.position.x, transform.position.y, for_can_see_player.transform.position.z);
		RaycastHit source_hit;
		Vector3 vertion_dir = new Vector3 (cur_player.transform.position.x - for_can_see_player.transform.position.x, 0, cur_player.transform.position.z - for_can_see_player.transform.position.z);
		if (Physics.Raycast (now_pos, vertion_dir, out source_hit, 160)) {
			if (source_hit.collider.gameObject.layer == LayerMask.NameToLayer ("Players")) {
				return 1;
			} else if (source_hit.collider.gameObject.layer == LayerMask.NameToLayer ("Enemy_AI")) {
				return 2;
			} else if (source_hit.collider != null) {
				return (int)(-1 * Vector3.Distance (source_hit.collider.transform.position, transform.position));
			} else {
				return 0;
			}
		} else {
			return 0;
		}
	}


	void OnCollisionEnter (Collision col) {
		// Terrain, bullet tags and a dead truck (fire_count 100) are ignored. The hit count keeps
		// rising, so the third and every later collision also send the stop.
		if (TNManager.isHosting && !col.transform.GetComponent<Terrain> () && !col.transform.CompareTag ("PlayerBullet") && !col.transform.CompareTag ("EnemyBullet") && fire_count != 100 ){
			tno.Send ("back_off_now", Target.All, transform.position,transform.eulerAngles);
			hit_count++;
			if (hit_count >= 3) {
				tno.Send ("stop_move_like_dead",Target.All,transform.position,transform.localEulerAngles);
			}
			return;
		}
	}

	[RFC]
	void stop_move_like_dead (Vector3 pos,Vector3 rot) {
		// 100 is above the limit of 13 checked in Update, and the collision handler also checks
		// for it, so the truck freezes for good.
		fire_count = 100;
		transform.position = pos;
		transform.localEulerAngles = rot;
	}

	[RFC]
	void back_off_now (Vector3 pos, Vector3 rot) {
		transform.position = pos;
		transform.eulerAngles = rot;
		creat_new_ways (false);
		way_index = 3;
	}

	/// <summary>
	/// With need_north, move_ways first faces the player, so the new points lie toward them.
	/// Otherwise its local rotation resets to zero.
	/// </summary>
	void creat_new_ways (bool need_north) {
		if (need_north) {
			if (cur_player != null) {
				move_ways.LookAt (cur_player.transform);
			}
		} else {
			move_ways.localEulerAngles = new Vector3 (0,0,0);
		}
		way_points [0] = transform.position;
		way_points [1] = pos1.transform.position;
		way_points [2] = pos2.transform.position;
		way_points [3] = pos3.transform.position;
		way_index = 1;

	}

	void auto_move () {
		way_distance = Vector3.Distance (transform.position, way_points [way_index]);
		way_dir = new Vector3 (way_points [way_index].x - transform.position.x, 0, way_points [way_index].z - transform.position.z);
		way_rotation = Quaternion.LookRotation (way_dir);
		// The arrival radius is 8. The legs run pos1 → pos2 → rebuild facing the player, and
		// reaching pos3 after a back-off also rebuilds.
		if (way_distance > 8) {
			transform.rotation = Quaternion.Lerp (transform.rotation, way_rotation, Time.deltaTime * 4);
			transform.Translate (Vector3.forward * Time.deltaTime * move_speed);

		} else if (way_index == 1) {
			way_index = 2;
		} else if (way_index == 2 || way_index == 3) {
			creat_new_ways (true);
		}
	}

	void auto_fire () {
		// One spawn per tick on the host only. Every peer counts it, so all of them reach the
		// limit together.
		if (Event_clock_with_time._1s_ad) {
			if (TNManager.isHosting) {
				TNManager.Create (truck_pref, for_shoot.position, for_shoot.rotation);
			}
			fire_count++;
		}
	}
}
