/*
 * Waits until the local tank is within 30 units and then acts once before destroying itself. On a
 * paid map it shows purchase toasts unless use_garage_rugged_3_F is set. On a free map without
 * that flag it swaps the two sprites, removes every Enemy-tagged object and hides shell_message.
 * go_to_pay disconnects, and the host also stops its server.
 */
using UnityEngine;

public class Check_pay_state : MonoBehaviour {
	public bool isFreeMap;
	public GameObject play_free_Sprite;
	public GameObject buy_offical_Sprite;
	public GameObject shell_message;
	
	private GameObject my_player;
	private float dis=1000f;
	private bool flag0=true;
	
	// Use this for initialization
	void Start () {
		Invoke("find_my_player_tank", 3f);//void
	}
	
	private void tell_player_message()
	{
		if(my_player!=null&&!SET_arg.use_garage_rugged_3_F)//点卡
		{
			my_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("您未购买本关卡，现在进入试玩模式。");
			my_player.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("仅需1.3元，即可解锁全部关卡，快去商城吧！");
		}
	}
	
	/// <summary>
	/// Retries every 5 s until the local player exists.
	/// </summary>
	private void find_my_player_tank()
	{
		if(Player_control.local_player!=null)
			my_player=Player_control.local_player.gameObject;
		else
			Invoke("find_my_player_tank", 5f);
	}

	public void go_to_pay()
	{
		TNManager.Disconnect();
	if(TNManager.isHosting)
		TNServerInstance.Stop("server.dat");
	}
	
	// Update is called once per frame
	void Update () {
		if(my_player!=null&&Time.frameCount%5==0)
		{
			dis=Vector3.Distance(transform.position, my_player.transform.position);
		}
		// dis starts at 1000, so nothing triggers before the player is found.
		if(dis<30f&&flag0)
		{
			if(!isFreeMap)
			{
				tell_player_message();//void
			}
			else
			{
				if(!SET_arg.use_garage_rugged_3_F)
				{
					play_free_Sprite.SetActive(true);
					buy_offical_Sprite.SetActive(false);
					
					GameObject[] playee=GameObject.FindGameObjectsWithTag("Enemy");
					for(int ix=0;ix<playee.Length;ix++)
					{
						Destroy(playee[ix].gameObject);
					}
					
					shell_message.SetActive(false);
				}
			}
			flag0=false;
			Destroy(gameObject);
		}
	}
}
