/*
 * Once the local tank comes within 30 units, it shows three upgrade-card toasts unless
 * use_garage_rugged_2_F is set, then destroys itself. Distance is measured only on the clock's
 * one-second frames.
 */
using UnityEngine;

public class Check_pay_tank : MonoBehaviour {
	private GameObject my_player;
	private float dis=1000f;
	private bool flag0=true;

	// Use this for initialization
	void Start () {
		Invoke("find_my_player_tank", 3f);//void
	}
	
	/// <summary>
	/// Retries every 6 s until the local player exists.
	/// </summary>
	private void find_my_player_tank()
	{
		if(Player_control.local_player!=null)
			my_player=Player_control.local_player.gameObject;
		else
			Invoke("find_my_player_tank", 6f);
	}
	
	
	// Update is called once per frame
	void Update () {
		if(my_player!=null&&Event_clock_with_time._1s_ad)
		{
			dis=Vector3.Distance(transform.position, my_player.transform.position);
		}
		if(dis<30f&&flag0)
		{
				if(my_player!=null&&!SET_arg.use_garage_rugged_2_F)
				{
					my_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("<战车强化卡>可以提高坦克的血量和攻击力");
					my_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("商城购买一款战车，即可拥有<战车强化卡>");
					my_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("拥有它，能大幅提升你的生存能力！");
				}
			flag0=false;
			Destroy(gameObject);
		}
	}
}
