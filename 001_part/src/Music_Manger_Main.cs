/*
 * Wraps the AudioSource on the same GameObject so that other scripts can start and stop the menu
 * music.
 */
using UnityEngine;

public class Music_Manger_Main : MonoBehaviour {

	private AudioSource music_menu;

	void Awake(){
		music_menu=gameObject.GetComponent<AudioSource> ();
	}
	//
	public void play_music(){
		music_menu.Play ();
	}

	public void stop_music(){
		music_menu.Stop ();
	}
}
