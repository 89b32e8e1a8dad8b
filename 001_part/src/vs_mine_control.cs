/*
 * Runs a placed mine. On the owner's machine, a direction indicator stays pointed at the local
 * player and is shown only while that player is more than 80 units away. Other machines see the
 * mine model for one second before it is hidden. Detonation goes through explode, which has the
 * owner send explosion_step to every machine. Each machine then shows the model, waits 0.239 s,
 * spawns the blast, and hides and destroys the mine; only the host applies damage.
 */
using TNet;
using UnityEngine;

public class vs_mine_control : TNBehaviour
{
	private GameObject player_object;

	public GameObject mine_model;

	public GameObject direction_indicator;

	public Transform explosion_prefab;

	public GameObject explosion_effect_prefab;

	private always_flicker_this arrow_flicker;

	private int mine_damage = 50;

	private float hurt_delay = 0.239f;

	[System.NonSerialized]
	public int place_time;

	private void Start()
	{
		player_object = Player_control.local_player.gameObject;
		arrow_flicker = direction_indicator.transform.FindChild("arrow1").GetComponent<always_flicker_this>();
		place_time = Mathf.FloorToInt(Time.time);
		if (!tno.isMine)
		{
			direction_indicator.SetActive(false);
			Invoke("donot_show_mine", 1f);
		}
		else
		{
			direction_indicator.transform.LookAt(new Vector3(player_object.transform.position.x, 0f, player_object.transform.position.z));
		}
	}

	private void Update()
	{
		// Runs only on the owner, and only when Event_clock_with_time._1s_ad is set and i_stamp is
		// even.
		if (!tno.isMine || !Event_clock_with_time._1s_ad || Event_clock_with_time.i_stamp % 2 != 0 || player_object == null)
		{
			return;
		}
		if (direction_indicator.activeInHierarchy)
		{
			direction_indicator.transform.LookAt(new Vector3(player_object.transform.position.x, 0f, player_object.transform.position.z));
		}
		float num = Vector3.Distance(direction_indicator.transform.position, player_object.transform.position);
		if (num > 80f)
		{
			if (!direction_indicator.activeInHierarchy)
			{
				direction_indicator.SetActive(true);
			}
			arrow_flicker.enabled = true;
			return;
		}
		arrow_flicker.enabled = false;
		if (direction_indicator.activeInHierarchy)
		{
			direction_indicator.SetActive(false);
		}
	}

	private void hide_mine()
	{
		mine_model.SetActive(false);
	}

	public void explode()
	{
		if (tno.isMine)
		{
			tno.Send("explosion_step", Target.All);
		}
	}

	private void start_explosion()
	{
		mine_model.SetActive(true);
		Invoke("make_hurt", hurt_delay);
	}

	private void apply_explosion_damage()
	{
		Object.Instantiate(explosion_prefab,base.transform.position,base.transform.rotation);
		if (!SET_arg.misson_3_F)
		{
			Object.Instantiate(explosion_effect_prefab,base.transform.position,base.transform.rotation);
		}
		// Hits players within 10 units, each for the fixed mine_damage.
		Collider[] array = Physics.OverlapSphere(base.transform.position, 10f, 1 << LayerMask.NameToLayer("Players"));
		int num;
		// The owner ID comes from this object's TNObject, or from the parent's when this object
		// has none.
		if (base.gameObject.GetComponent<TNObject>())
		{
			num = base.gameObject.GetComponent<TNObject>().ownerID;
		}
		else
		{
			num = base.transform.parent.GetComponent<TNObject>().ownerID;
		}
		bool flag = false;
		for (int i = 0; i < array.Length; i++)
		{
			main_HP_manager component;
			if (!(component = array[i].gameObject.GetComponent<main_HP_manager>()))
			{
				continue;
			}
			TNObject component2;
			// Only the host applies damage, and never to a player whose TNObject owner matches the
			// mine's owner.
			if (TNManager.isHosting && array[i].gameObject.GetComponent<TNObject>())
			{
				component2 = array[i].gameObject.GetComponent<TNObject>();
				if (component2.ownerID != num)
				{
					component.HP_change(-1 * mine_damage, num);
				}
			}
			// On the owner's machine, any hit player other than the local one triggers the hit
			// message.
			if (tno.isMine && array[i].gameObject != Player_control.local_player.gameObject)
			{
				flag = true;
			}
		}
		if (flag)
		{
			Player_control.local_player.transform.GetComponent<main_HP_manager>().Screen_Messages.toast_msg("[b]地雷命中！[/b]");
		}
		mine_model.SetActive(false);
		direction_indicator.SetActive(false);
		Object.Destroy(base.gameObject, 2f);
	}

	private void donot_show_mine()
	{
		hide_mine();
	}

	public void explosion_right_now()
	{
		explode();
	}

	[RFC]
	private void explosion_step()
	{
		start_explosion();
	}

	private void make_hurt()
	{
		apply_explosion_damage();
	}
}
