/*
 * Runs the opening screen: it plays its own sound unless muted, then loads the Menu1_START scene
 * after 4.3 seconds.
 */
using UnityEngine;

public class Menu0_control : MonoBehaviour {


	public GameObject speak_sound;
	public GameObject Prologue_Scene;
	public GameObject Game_Name01;

	// Use this for initialization
	void Start () {
	
		// The scene switch is timed rather than triggered by input, so the opening cannot be
		// skipped from this script.
		Invoke ("show_main_scene",4.3f);

		if(SET_arg.misson_2_F == false)
		{ transform.GetComponent<AudioSource>().Play();}

	}
	

	void show_game_name()
	{
		Game_Name01.GetComponent<UILabel> ().text = "国内首款抗日题材联机手游（ wifi / 热点 ）";
	}

	void show_main_scene()
	{ Application.LoadLevel("Menu1_START"); }
}
