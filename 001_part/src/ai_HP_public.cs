using UnityEngine;

/// <summary>
/// Hit points of a boss. The stage script scales maxHP by the player count when the boss appears,
/// before Start fills HP from it. The host applies damage and tells every copy, which moves the
/// stage's boss HP bar; at zero the shooter gets the kill and the host removes the boss over the
/// network, which the stage script takes as the boss's death.
/// </summary>
public class ai_HP_public : TNBehaviour
{
	public int maxHP = 1000;
	private int HP;
	
	void Start()
	{
		HP = maxHP;
	}
	
	// Negative amount is damage. killForm is the shooter's player id.
	public void HP_change(int addOrMinus, int killForm)
	{
		if(!TNManager.isHosting || HP <= 0)
		{
			return;
		}
		tno.Send("Net_boss_HP_change", TNet.Target.All, new object[]{HP, addOrMinus, killForm});
	}
	
	[TNet.RFC]
	private void Net_boss_HP_change(int per_HP, int Plus_num, int killForm)
	{
		HP = per_HP + Plus_num;
		if(HP > maxHP)
		{
			HP = maxHP;
		}
		// every player's bar follows
		Building_Boss building_boss = FindObjectOfType<Building_Boss>();
		if(building_boss != null)
		{
			building_boss.refesh_boss_hp_bar(HP);
		}
		Final_boss_control final_boss = FindObjectOfType<Final_boss_control>();
		if(final_boss != null)
		{
			final_boss.refesh_boss_hp_bar(HP);
		}
		if(HP <= 0 && TNManager.isHosting)
		{
			ai_HP_manger.count_kill(killForm);
			TNManager.Destroy(gameObject);
		}
	}
}
