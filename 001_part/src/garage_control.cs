/*
 * Drives the vehicle-selection page from SET_arg's purchase state. Each use_garage_button entry
 * has children named 1, 2 and 3, which refresh_garage switches on and off. use_tankN writes
 * SET_arg.use_garage_ahead and redraws, and B_OK writes the choice to PlayerPrefs through
 * save_money_bought_data before closing the page.
 */
using UnityEngine;

public class garage_control : MonoBehaviour {

	public GameObject buy_garage;
	public GameObject coin_garage;
	public GameObject[] use_garage_button=new GameObject[5];
	// Use this for initialization
	void Start () {
		// The first redraw runs 0.5 s after Start through Invoke.
		Invoke("refresh_garage",0.5f);
	}

	public void refresh_garage(){
		//免费车辆
		if(SET_arg.use_garage_ahead==0){
			// Vehicle 0 has no ownership check, so its button only switches between child 2
			// (selected) and child 1 (not selected).
			use_garage_button[0].transform.FindChild("2").gameObject.SetActive(true);
			use_garage_button[0].transform.FindChild("1").gameObject.SetActive(false);
		}
		else{
			use_garage_button[0].transform.FindChild("1").gameObject.SetActive(true);
			use_garage_button[0].transform.FindChild("2").gameObject.SetActive(false);
		}

		// The loop bound comes from money_bought_garage (5 entries), so use_garage_button needs at
		// least five entries. For buttons 1–4, owned and selected shows child 2, owned but not
		// selected shows child 1, and not owned shows child 3.
		for(int i=1;i<SET_arg.money_bought_garage.Length;i++){
			if(SET_arg.money_bought_garage[i]){
				if(SET_arg.use_garage_ahead==i){
					use_garage_button[i].transform.FindChild("2").gameObject.SetActive(true);
					use_garage_button[i].transform.FindChild("1").gameObject.SetActive(false);
					use_garage_button[i].transform.FindChild("3").gameObject.SetActive(false);
				}
				else{		
					use_garage_button[i].transform.FindChild("1").gameObject.SetActive(true);
					use_garage_button[i].transform.FindChild("2").gameObject.SetActive(false);
					use_garage_button[i].transform.FindChild("3").gameObject.SetActive(false);
				}
			}
			else{

				use_garage_button[i].transform.FindChild("3").gameObject.SetActive(true);
				use_garage_button[i].transform.FindChild("1").gameObject.SetActive(false);
				use_garage_button[i].transform.FindChild("2").gameObject.SetActive(false);


			}
		}
	}

	public void use_tank0(){
		// The selection is held only in memory until B_OK saves it.
		SET_arg.use_garage_ahead=0;
		refresh_garage();
	}
	
	public void use_tank1(){
		SET_arg.use_garage_ahead=1;
		refresh_garage();
	}
	
	public void use_tank2(){
		SET_arg.use_garage_ahead=2;
		refresh_garage();
	}
	
	public void use_tank3(){
		SET_arg.use_garage_ahead=3;
		refresh_garage();
	}
	
	public void use_tank4(){
		SET_arg.use_garage_ahead=4;
		refresh_garage();
	}

	public void go_to_stone(){
		coin_garage.SetActive(true);
		buy_garage.SetActive(false);
	}

	//返回主菜单页面
	public void B_OK(){
		// Saving here also stores the current use_garage_ahead into data2.
		SET_arg.save_money_bought_data();
		buy_garage.SetActive(false);
	}
}
