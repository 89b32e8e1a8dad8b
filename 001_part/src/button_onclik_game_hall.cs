/*
 * Sits on each server button. NGUI calls OnClick, which stores the level type and connects to the
 * internal address first, falling back to the external one; when both are empty it only logs.
 */
using UnityEngine;

public class button_onclik_game_hall : MonoBehaviour {

	// server address:port
	public string externalAddress = string.Empty;
	public string internalAddress = string.Empty;
	public string level_name = "1";
	//
	void OnClick () {
		//
		SET_arg.type_string = level_name;
		//
		if (internalAddress != string.Empty) {
			TNManager.Connect(internalAddress);
		} else if (externalAddress != string.Empty) {
			TNManager.Connect(externalAddress);
		} else {
			Debug.Log("internalAddress and externalAddress 都是空字符串，没有执行连接");
		}
	}
}
