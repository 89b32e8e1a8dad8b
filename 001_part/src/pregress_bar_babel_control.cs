/*
 * Writes the local player's current and maximum HP into this label as "HP/max", for example
 * "75/100", whenever YY_progress_bar_label_control is called.
 */
using UnityEngine;

public class pregress_bar_babel_control : MonoBehaviour {


	private UILabel lable_babel_label;

	void Awake () {
		lable_babel_label = gameObject.GetComponent<UILabel>();
	
	}
	

	public void YY_progress_bar_label_control()
	
	{

		// The label is left unchanged while no local player exists.
		if(Player_control.local_player)
		{
			int health_int = Player_control.local_player.transform.GetComponent<main_HP_manager>().HP;
			int max_health_int = Player_control.local_player.transform.GetComponent<main_HP_manager>().HP_max;
			
			lable_babel_label.text = health_int + "/" + max_health_int;
		}

}

}
