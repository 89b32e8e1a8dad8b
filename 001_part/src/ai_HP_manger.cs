using UnityEngine;

/// <summary>
/// Hit points of a normal AI enemy. The host applies damage and tells every copy; at zero the
/// enemy stops, its wreck sinks (ai_dead_show), the shooter gets the kill, and the host removes
/// it over the network.
/// </summary>
public class ai_HP_manger : TNBehaviour
{
	public int HP = 10;
	public EnemyLevel PlantLevel;
	// seconds the wreck sinks before the host removes it
	public float wreck_time = 3.0f;
	
	// Negative amount is damage. killForm is the shooter's player id.
	public void mx(int addOrMinus, int killForm)
	{
		// Only the host changes HP, so a shell seen on every client hurts once; a wreck takes no more.
		if(!TNManager.isHosting || HP <= 0)
		{
			return;
		}
		// The current HP goes with the change, so every copy sets the same result.
		tno.Send("Net_ai_HP_change", TNet.Target.All, new object[]{HP, addOrMinus, killForm});
	}
	
	[TNet.RFC]
	private void Net_ai_HP_change(int per_HP, int Plus_num, int killForm)
	{
		HP = per_HP + Plus_num;
		if(HP <= 0)
		{
			ai_dead(killForm);
		}
	}
	
	// Runs on every copy.
	private void ai_dead(int killForm)
	{
		// The AI stops thinking, moving, firing and syncing; only the sinking goes on.
		foreach(MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			if(mb != this && !(mb is ai_dead_show) && !(mb is TNObject))
			{
				mb.enabled = false;
			}
		}
		ai_dead_show wreck = GetComponent<ai_dead_show>();
		if(wreck != null)
		{
			wreck.enabled = true;
		}
		if(TNManager.isHosting)
		{
			count_kill(killForm);
			Invoke("destroy_wreck", wreck_time);
		}
	}
	
	private void destroy_wreck()
	{
		TNManager.Destroy(gameObject);
	}
	
	// Host only: the stage controller of this level (the one that keeps the ranking) counts the kill.
	public static void count_kill(int killForm)
	{
		Building_Boss building_boss = FindObjectOfType<Building_Boss>();
		if(building_boss != null)
		{
			building_boss.update_player_kill_num(killForm);
		}
		Final_boss_control final_boss = FindObjectOfType<Final_boss_control>();
		if(final_boss != null)
		{
			final_boss.update_player_kill_num(killForm);
		}
		// Its table exists only from 11 s on, and its count has no check for that.
		Show_Me_Boss show_boss = FindObjectOfType<Show_Me_Boss>();
		if(show_boss != null && show_boss.ranking_list != null)
		{
			show_boss.update_player_kill_num(killForm);
		}
	}
}
