/*
 * Copies the saved player name into this object's UILabel once, at start.
 */
using UnityEngine;
using TNet;


public class Player_name_control : MonoBehaviour {


	void Start () {
		//
		transform.GetComponent<UILabel> ().text = SET_arg.player_name;
	}
	
}
