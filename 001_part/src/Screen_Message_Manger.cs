/*
 * Queues toast messages and shows them one at a time. toast_msg appends to message_list.
 * Show_Message, called from OnGUI, always displays the head of the queue and, when ready, shows
 * the background sprite and schedules remove_list_0. remove_list_0 drops the head, clears the busy
 * state and hides the sprite once the queue is empty.
 */
using UnityEngine;


public class Screen_Message_Manger : MonoBehaviour {
	
	//message box
	private bool is_msg_ready = true;
	private TNet.List<string> message_list = new TNet.List<string> ();	
	private UILabel label_msg_text;
	private GameObject Sprite_msg;
	/// <summary>
	/// The display time per message: 4.53 seconds, or 6.23 seconds in the level_1 scene.
	/// </summary>
	private float msg_exsit_time = 4.53f;


	void Set_object()
	{
		label_msg_text = gameObject.transform.GetComponent <UILabel> ();
		Sprite_msg = gameObject.transform.FindChild ("Sprite_msg").gameObject;

		if(Application.loadedLevelName == "level_1")
		{msg_exsit_time += 1.7f;}

	}

	void OnGUI()
	{
		Show_Message ();
	}
	

	void Show_Message() 
	{

		// is_msg_ready keeps one removal timer per message. Two queued toasts show for about 4.53
		// seconds each, and the sprite hides after about 9.06 seconds.
		if (is_msg_ready == true && message_list.Count>0) 
		{   
			Sprite_msg.SetActive(true);
			Invoke ("remove_list_0",msg_exsit_time);
			is_msg_ready = false;
		}
		
		if (message_list.Count != 0) {
			label_msg_text.text = message_list [0];
		} else {
			label_msg_text.text =  string.Empty;
		}
	}


	void Auto_Show_Message()
	{
		Show_Message ();
	}


	public void toast_msg (string info)
	{
		message_list.Add (info);
	}


void remove_list_0()
{
	// Removes only the head; later messages stay queued for their own full display time.
	message_list.RemoveAt (0);
	is_msg_ready = true;
	if(message_list.Count <= 0)
	{
		Sprite_msg.SetActive(false);
	}
}


	// Use this for initialization
	void Start () {
	
		Set_object ();
	}
}
