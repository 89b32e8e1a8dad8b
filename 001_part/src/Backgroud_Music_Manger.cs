/*
 * Switches the shared music AudioSource under NET_Manager from an optional intro clip to a looping
 * background clip. When sound is not muted (SET_arg.misson_2_F false), Start either plays
 * music_clip once and moves to the loop after 10 seconds, or moves to the loop after 3 seconds.
 */
using UnityEngine;

public class Backgroud_Music_Manger : MonoBehaviour {

	public AudioClip music_clip;
	public AudioClip music_bg;
	public bool music_with_no_bg;

	private AudioSource music_play;

	// Use this for initialization
	void Start () {
	
		// The AudioSource lives on a persistent manager object found by absolute path, so every
		// scene using this script drives the same player.
		music_play = GameObject.Find ("/NET_Manager/Music_Manger").GetComponent<AudioSource> ();

		if (SET_arg.misson_2_F == false) {

			if (music_with_no_bg == true)
			{
				music_play.clip = music_clip ;
				music_play.loop = false;
				music_play.Play ();
				Invoke ("play_bg_music",10);
			}else
			{ Invoke ("play_bg_music",3);}
	
		}else
		{
			// When muted, the loop clip is only assigned and not played, so a later Play call
			// starts the right clip.
			music_play.clip = music_bg ;
			music_play.loop = true;
		}
	
	}

	public void play_bg_music()
	{
		music_play.clip = music_bg ;
		music_play.loop = true;
		music_play.Play ();
	
	}
}
