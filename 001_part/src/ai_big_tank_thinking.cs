/*
 * Drives a large enemy tank. It stays idle until the host's random code from 0 to 8 arrives. On
 * clock ticks it recomputes cla from that code, then updates the target and distance. Within 155
 * it tightens network sync once. Within 150 it turns toward the player every third frame and casts
 * a forward ray when cla is divisible by 4. It then moves or fires based on the ray result and on
 * cla windows. The host destroys it once the player is beyond 320 after an approach.
 */
using UnityEngine;

///<数据包说明>
///<tell_client_random_code>这个函数的信息要在0.1秒内发送完毕,因为场景中有个随机脚本负责选择本地场景的数值
///</数据包说明>
//客户端只运行RFC,不主动执行host端的函数,确保相同
public class ai_big_tank_thinking : TNBehaviour {

	public GameObject  bullet;
    public int ai_diff;
    GameObject cur_player;//与自己距离最近的玩家实例
	float far_or_near;
	int ray_result;//记录射线检测的结果
	Transform for_paodan_place;
    Vector3 v_pos;
    Quaternion aToMaligned;
    GameObject[] player_obj;
    Vector3 forward;
    Vector3 rayS;
    int cla = 1;//会在本地不断变化的clan_num
    int find_random_num = -1;//主机和客户端都使用,用于选择找目标的行为
    bool thinking = true;//不主动运行的变量
    bool can_open_audio = true;
    bool first_find_less_100 = true;
    bool can_destroy = true;

    //ai_move

	void Start () {
        if (TNManager.isHosting) {
			Invoke ("host_tell_random_code",1.6f);
		}
		for_paodan_place = transform.Find ("for_paodan_shoot");
	}
		
	void host_tell_random_code () {
		find_random_num = Random.Range (0, 9);
		// Saved send, so late joiners also get the code. The host's own RFC call is what lets its
		// Update run.
		tno.Send ("tell_client_random_code",Target.AllSaved,find_random_num);
	}

	//主机运行
	void Update () {
        if (find_random_num != -1)//不主动执行的值
                {
			if (thinking) {//只执行一次该函数
				cur_player = find_the_closest_player();
				thinking = false;
			}

			if (Event_clock_with_time._1s_ad) {
				cla=Event_clock_with_time.easy_to_modify_time(find_random_num);


				// Retargets every sixth clock value.
				if (cla % 6 == 0) {//cla值是由本地的硬件时间根据find_random_num计算获得的
					cur_player = find_the_closest_player ();
				} 

				if (cur_player != null) {
					far_or_near = Vector3.Distance (transform.position, cur_player.transform.position);
				}
			}


			if (cur_player != null) {
				if (far_or_near < 155) {
					if (can_open_audio) {
						// The first approach within 155 enables a 2.5 s sync and pushes one sync
						// at once. can_open_audio doubles as the "has approached" flag.
						change_sync_per_second (true, 2.5f);
						GetComponent<Y_auto_sync> ().Sync_right_now();
						can_open_audio = false;
					}
					if (far_or_near < 150) {
						if (Event_clock_with_time._1s_ad && cla % 4 == 0) {
							ray_result = enermy_y_Raycast ();
						}
						enermy_turn_around ();
                        enermy_move_attack_controller();
                        // Tightens the sync timeout to 0.38 s, once, inside 40.
                        if (first_find_less_100 && far_or_near<40) {
						    change_sync_per_second (true, 0.38f);
						    first_find_less_100 = false;
					    }
                    }
                }	else if (!can_open_audio && can_destroy && far_or_near > 320 && TNManager.isHosting) {
                        can_destroy = false;
                        TNManager.Destroy (gameObject);
                    }
            }    
                
		}
	}
    
    /// <summary>
    /// Keeps the first player with the strictly smallest distance and returns null on an empty list
    /// or on any null entry. It also sets far_or_near.
    /// </summary>
    GameObject find_the_closest_player()
    {
        player_obj = Event_clock_with_time.players_list;
        if (player_obj.Length == 0)
        {
            return null;
        }
        int player_num = 0;
        if (player_obj[0] != null)
        {
            far_or_near = Vector3.Distance(transform.position, player_obj[0].transform.position);
        }
        for (int i = 0; i < player_obj.Length; i++)
        {
            if (player_obj[i] == null)
            {
                return null;
            }
            float distance = Vector3.Distance(transform.position, player_obj[i].transform.position);
            if (distance < far_or_near)
            {
                far_or_near = distance;
                player_num = i;
            }
        }
        return player_obj[player_num];
    }
    
    void enermy_turn_around () {
        // The turn applies only every third frame. At 60 fps the Lerp factor is about 0.25 per
        // applied frame.
        if (Time.frameCount % 3 == 0)
        {
            v_pos = new Vector3(cur_player.transform.position.x - transform.position.x, 0, cur_player.transform.position.z - transform.position.z);
            aToMaligned = Quaternion.LookRotation(v_pos);
            transform.rotation = Quaternion.Lerp(transform.rotation, aToMaligned, Time.deltaTime * 15);
        }
    }
    
    void enermy_move_attack_controller () {
        // A positive result (player or Enemy_AI) moves forward while cla is 1–9 or 16–24. A player
        // hit also snaps the tank to face the player and fires when cla is divisible by column 5.
        if (ray_result > 0) {
		    if (cla > 0 && cla < 10) {
			    transform.Translate (Vector3.forward * Time.deltaTime * int.Parse(SET_arg.crazy_lockOn_unit[ai_diff,2]));
		    } else if (cla > 15 && cla < 25) {
			    transform.Translate (Vector3.forward * Time.deltaTime * int.Parse (SET_arg.crazy_lockOn_unit[ai_diff,2]));
		    }
		    if (Event_clock_with_time._1s_ad && ray_result==1 && cla % (int.Parse (SET_arg.crazy_lockOn_unit [ai_diff, 5])) == 0) {
			    transform.LookAt (cur_player.transform);
			    if (TNManager.isHosting) {
				    TNManager.Create (bullet, for_paodan_place.position, for_paodan_place.rotation);
			    }
		    }
        } else if(ray_result < -30) {
            if (cla > 0 && cla < 11) {
                transform.Translate(Vector3.forward * Time.deltaTime * int.Parse((SET_arg.crazy_lockOn_unit[ai_diff, 2])));
            }else if (cla > 15 && cla < 26) {
			    transform.Translate (Vector3.forward * Time.deltaTime * int.Parse (SET_arg.crazy_lockOn_unit[ai_diff, 2]));
            }
        }else if (ray_result < -5) {
            transform.Translate (Vector3.back * Time.deltaTime * int.Parse (SET_arg.crazy_lockOn_unit [ai_diff,2]));
        }
    }



	/// <summary>
	/// Casts along the body's forward axis from 0.5 above the pivot, 150 long. Because the tank
	/// keeps turning toward the player, this approximates line of sight. The return codes match the
	/// other AIs.
	/// </summary>
	int enermy_y_Raycast () {
		forward = transform.TransformDirection (Vector3.forward);
		rayS = new Vector3(transform.position.x, transform.position.y +0.5f, transform.position.z);
		RaycastHit hit;
		if (Physics.Raycast (rayS, forward, out hit, 150)) {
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
	void change_sync_per_second (bool open, float second_to_sync) {
		Y_auto_sync enermy_computer = GetComponent<Y_auto_sync> ();
		if (open) {
			enermy_computer.enabled = true;
			enermy_computer.Sync_C_timeout = second_to_sync;

		} else {
			enermy_computer.enabled = false;
		}
	}

	[RFC]
	void tell_client_random_code (int code) {
        find_random_num = code;
	}

}
