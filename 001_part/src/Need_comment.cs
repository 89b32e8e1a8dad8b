/*
 * Controls a review prompt panel: confirming hides the panel and opens a store page, and declining
 * only hides it.
 */
using UnityEngine;

public class Need_comment : MonoBehaviour {

	public GameObject pane_show_comment;
	//
	void show_panel(){
		pane_show_comment.SetActive (true);
	}
	//yes
	public void B_confirm(){
		pane_show_comment.SetActive (false);
		Application.OpenURL ("https://itunes.apple.com/us/app/idYOUR_APP_ID?l=zh&ls=1&mt=8");
	}
	//no
	public void B_negetive(){
		pane_show_comment.SetActive (false);
	}
}
