/*
 * Stores an animation name from other scripts and cross-fades the legacy Animation component to it
 * every frame, skipping null or empty names.
 */
using UnityEngine;

public class zombie_animation_control : MonoBehaviour {
	
	private string local_play_name;
	
	
	void local_play_this_animation(){
		if(local_play_name != string.Empty&&local_play_name != null)
		{
		animation.CrossFade(local_play_name);
		}
	}
	public void play_animation(string name){
		local_play_name = name;
	}
	
	
	void Update () {
	local_play_this_animation();
	}
}
