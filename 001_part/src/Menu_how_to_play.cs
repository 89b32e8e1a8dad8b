/*
 * Shows a how-to-play panel and toggles between two joystick images. B_up and B_down show one and
 * hide the other. B_quit restores the up image before closing, so the next opening starts in that
 * state.
 */
using UnityEngine;

public class Menu_how_to_play : MonoBehaviour {

	public GameObject panel_how_to_play;
	public GameObject yao_gan_up;
	public GameObject yao_gan;
	public GameObject yao_gan_down;
	public GameObject yao_gan_shade;

	void Start () {
	
	}
	

	void Update () {
	
	}

	public void B_how_to_play()
	{
		panel_how_to_play.SetActive (true);
	}

	public void B_up()
	{
		yao_gan.SetActive (true);
		yao_gan_down.SetActive (false);
	}

	public void B_down()
	{
		yao_gan.SetActive (false);
		yao_gan_down.SetActive (true);
	}
	public void B_quit()
	{
		yao_gan.SetActive (true);
		yao_gan_down.SetActive (false);
		panel_how_to_play.SetActive (false);
	}
}
