using UnityEngine;

/// <summary>
/// Hit points of a building or the witch. game_HP is the current value (the witch scales it by
/// the player count). The host applies damage and tells every copy; at zero the shooter gets the
/// kill and the host removes it over the network.
/// </summary>
public class House_HP : TNBehaviour
{
	public int game_HP = 75;
	
	// Negative amount is damage. killForm is the shooter's player id.
	public void aqz(int addOrMinus, int killForm)
	{
		if(!TNManager.isHosting || game_HP <= 0)
		{
			return;
		}
		tno.Send("Net_house_HP_change", TNet.Target.All, new object[]{game_HP, addOrMinus, killForm});
	}
	
	[TNet.RFC]
	private void Net_house_HP_change(int per_HP, int Plus_num, int killForm)
	{
		game_HP = per_HP + Plus_num;
		if(game_HP <= 0 && TNManager.isHosting)
		{
			ai_HP_manger.count_kill(killForm);
			TNManager.Destroy(gameObject);
		}
	}
}
