/*
 * Runs the shop page: it shows the coin count and owned items, sells two items for coins and
 * starts paid purchases through an Android helper class. Coin purchases deduct from
 * SET_arg.user_coin, then save data1 and data2 separately through SET_arg. A paid purchase shows a
 * waiting panel and calls the Java mypay method two seconds later with an item code.
 * give_user_cargo turns such a code into the matching unlock flags, and refresh_stone redraws the
 * page from SET_arg after each change.
 */
using UnityEngine;

public class stone_control : MonoBehaviour {

	/// <summary>
	/// Coin prices: 13 for the first coin item and 30 for the second.
	/// </summary>
	private int cost_me_confirm_coin_check=13;

	private int cost_me_serious_coin_check=30;

	public GameObject confirm_page;

	public Transform get_user_coin;
	public Transform buy_garage11;
	public Transform buy_garage12;
	public Transform buy_garage21;
	public Transform buy_garage22;
	public GameObject[] other_page_Blue_Button=new GameObject[4];
	public GameObject confirm_error;

	public GameObject confirm_pay_info1;
	public GameObject show_zhifubao_info;
	public GameObject zhifubao_info;
	// Use this for initialization
	void Start () {
		refresh_stone();
		if(SET_arg.unshow_zhifubao_info)confirm_pay_info1.SetActive(true);
		// Any exception from the Android init call is swallowed, so Start still completes.
		try{
			AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
			unityHelper.CallStatic( "init", "YOUR_ANALYTICS_APP_KEY");
		}
		catch{
		}
	}

	public void refresh_stone(){

		get_user_coin.GetComponent<UILabel>().text="x"+SET_arg.user_coin.ToString();

		// other_page_Blue_Button[i-1] mirrors money_bought_garage[i] for i from 1 to 4, so the
		// array needs four entries. Child 2 means owned and child 1 means not owned.
		for(int i=1;i<SET_arg.money_bought_garage.Length;i++){
			if(SET_arg.money_bought_garage[i]){
				other_page_Blue_Button[i-1].transform.FindChild("2").gameObject.SetActive(true);
				other_page_Blue_Button[i-1].transform.FindChild("1").gameObject.SetActive(false);
			}
			else{
				other_page_Blue_Button[i-1].transform.FindChild("2").gameObject.SetActive(false);
				other_page_Blue_Button[i-1].transform.FindChild("1").gameObject.SetActive(true);
			}
		}

		// The rugged flags map to buttons as 1→buy_garage11, 2→buy_garage21, 3→buy_garage12 and
		// 4→buy_garage22, and each shows child 2 when set.
		if(SET_arg.use_garage_rugged_1_F){
			buy_garage11.transform.FindChild("2").gameObject.SetActive(true);
			buy_garage11.transform.FindChild("1").gameObject.SetActive(false);
		}
		else{
			buy_garage11.transform.FindChild("1").gameObject.SetActive(true);
			buy_garage11.transform.FindChild("2").gameObject.SetActive(false);
		}

		if(SET_arg.use_garage_rugged_2_F){
			buy_garage21.transform.FindChild("1").gameObject.SetActive(false);
			buy_garage21.transform.FindChild("2").gameObject.SetActive(true);	
		}
		else{
			buy_garage21.transform.FindChild("2").gameObject.SetActive(false);
			buy_garage21.transform.FindChild("1").gameObject.SetActive(true);	
		}

		if(SET_arg.use_garage_rugged_3_F){
			buy_garage12.transform.FindChild("2").gameObject.SetActive(true);
			buy_garage12.transform.FindChild("1").gameObject.SetActive(false);
		}
		else{
			buy_garage12.transform.FindChild("1").gameObject.SetActive(true);
			buy_garage12.transform.FindChild("2").gameObject.SetActive(false);
		}

		if(SET_arg.use_garage_rugged_4_F){
			buy_garage22.transform.FindChild("2").gameObject.SetActive(true);
			buy_garage22.transform.FindChild("1").gameObject.SetActive(false);
		}
		else{
			buy_garage22.transform.FindChild("1").gameObject.SetActive(true);
			buy_garage22.transform.FindChild("2").gameObject.SetActive(false);
		}

	}

	public void B_OK(){
		SET_arg.unshow_zhifubao_info=false;
		confirm_pay_info1.SetActive(false);
	}

	//规则检查中。。。
	public void refresh_conin_like_seriously(){
		// Shows placeholder text, then restores the real count 1.5 s later.
		get_user_coin.GetComponent<UILabel>().text="规则检查中...";
		Invoke("refresh_conin_like_seriously1",1.5f);
	}
	private void refresh_conin_like_seriously1(){
		get_user_coin.GetComponent<UILabel>().text="x"+SET_arg.user_coin.ToString();
	}

	public void B_confirm_page_quit(){
		confirm_page.SetActive(false);
	}

	public void B_error_page_quit(){
		confirm_error.SetActive(false);
	}
	

	public void B_coin_buy_cargo11(){
		// For example, 20 coins leaves 7. Coins are saved to data1 before the unlock is saved to
		// data2, in two separate writes.
		if(SET_arg.user_coin>=cost_me_confirm_coin_check){
			confirm_page.SetActive(true);
			SET_arg.user_coin-=cost_me_confirm_coin_check;
			SET_arg.save_set_info_data();
			refresh_conin_like_seriously1();

			SET_arg.use_garage_rugged_1_F=true;
			SET_arg.save_money_bought_data();
			refresh_stone();
		}
		else{
			confirm_error.SetActive(true);
		}
	}
	public void B_coin_buy_cargo12(){
		if(SET_arg.user_coin>=cost_me_serious_coin_check){
			confirm_page.SetActive(true);
			SET_arg.user_coin-=cost_me_serious_coin_check;
			SET_arg.save_set_info_data();
			refresh_conin_like_seriously1();

			SET_arg.money_bought_garage[1]=true;
			SET_arg.save_money_bought_data();
			refresh_stone();
		}
		else{
			confirm_error.SetActive(true);
		}
	}
	public void B_go_comment(){
		Application.OpenURL("https://store.example/app/tank-game");
	}

	private void Donot_show_zhifubao_info(){
		show_zhifubao_info.SetActive(false);
	}

	//充值
	public void B_buy_cargo14(){
		show_zhifubao_info.SetActive(true);
		zhifubao_info.GetComponent<UILabel>().text="[0080ff]通信中 请稍后...[-]";

		// The payment call starts after 2 s, and the waiting panel hides after 8 s whatever
		// happens.
		Invoke("buy_cargo14",2.0f);
		Invoke("Donot_show_zhifubao_info",8.0f);

	}
	public void B_buy_cargo21(){
		show_zhifubao_info.SetActive(true);
		zhifubao_info.GetComponent<UILabel>().text="[0080ff]通信中 请稍后...[-]";
		
		Invoke("buy_cargo21",2.0f);
		Invoke("Donot_show_zhifubao_info",8.0f);
		
	}
	public void B_buy_cargo22(){
		show_zhifubao_info.SetActive(true);
		zhifubao_info.GetComponent<UILabel>().text="[0080ff]通信中 请稍后...[-]";
		
		Invoke("buy_cargo22",2.0f);
		Invoke("Donot_show_zhifubao_info",8.0f);
	}
	public void B_buy_cargo23(){
		show_zhifubao_info.SetActive(true);
		zhifubao_info.GetComponent<UILabel>().text="[0080ff]通信中 请稍后...[-]";
		
		Invoke("buy_cargo23",2.0f);
		Invoke("Donot_show_zhifubao_info",8.0f);
	}
	public void B_buy_cargo24(){
		show_zhifubao_info.SetActive(true);
		zhifubao_info.GetComponent<UILabel>().text="[0080ff]通信中 请稍后...[-]";
		
		Invoke("buy_cargo24",2.0f);
		Invoke("Donot_show_zhifubao_info",8.0f);
	}






	private void buy_cargo14(){
		AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
		// Passes the item label, then the code that give_user_cargo matches, then three further
		// strings as they are.
		unityHelper.CallStatic( "mypay","关卡入场券","14","1.3","1","Main Camera");
	}
	private void buy_cargo21(){
		AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
		unityHelper.CallStatic( "mypay","高级战车1","21","1.99","1","Main Camera");
	}
	private void buy_cargo22(){
		AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
		unityHelper.CallStatic( "mypay","高级战车2","22","1.99","1","Main Camera");
	}
	private void buy_cargo23(){
		AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
		unityHelper.CallStatic( "mypay","高级战车3","23","1.99","1","Main Camera");
	}
	private void buy_cargo24(){
		AndroidJavaClass unityHelper = new AndroidJavaClass("net.alradex.tank.UnityHelper");
		unityHelper.CallStatic( "mypay","VIP卡","24","5","1","Main Camera");
	}
	//充值result判断
	public void give_user_cargo(int my_cargo_number){
		// Code 14 sets rugged_3. Codes 21, 22 and 23 unlock money_bought_garage 2, 3 and 4 and
		// also set rugged_2. Code 24 sets rugged_4. Any other code changes nothing, but the page
		// still redraws.
		switch(my_cargo_number){
		case 14:
			SET_arg.use_garage_rugged_3_F=true;
			SET_arg.save_money_bought_data();
			break;
		case 21:
			SET_arg.money_bought_garage[2]=true;
			SET_arg.use_garage_rugged_2_F=true;
			SET_arg.save_money_bought_data();
			break;
		case 22:
			SET_arg.money_bought_garage[3]=true;
			SET_arg.use_garage_rugged_2_F=true;
			SET_arg.save_money_bought_data();
			break;
		case 23:
			SET_arg.money_bought_garage[4]=true;
			SET_arg.use_garage_rugged_2_F=true;
			SET_arg.save_money_bought_data();
			break;
		case 24:
			SET_arg.use_garage_rugged_4_F=true;
			SET_arg.save_money_bought_data();
			break;
		default:
			break;
		}
		refresh_stone();
	}




	public void B_give_coin_anyway(){
		// Coins are granted only when the count is exactly 0; the jump to level 1 happens in every
		// case.
		if(SET_arg.user_coin==0){
			SET_arg.user_coin=15;
			SET_arg.save_set_info_data();
			refresh_conin_like_seriously();
		}

		GetComponent<Menu1_START_button>().short_cut_to_level1();
	}
}
