/*
 * Handles payment results reported back from the Android side and keeps a pending order id in
 * PlayerPrefs so that an unconfirmed payment can be checked again. The order id has two parts
 * split by '|': the first is sent to the query call, and the second is a two-character amount
 * handed to stone_control.give_user_cargo. Pay callbacks either grant directly, schedule a query
 * or show an error. Query callbacks grant on SUCCESS and clear the order, while failed queries are
 * counted and the order is dropped at seven.
 */
using UnityEngine;
using TNet;

public class listener : MonoBehaviour
{
    public GameObject Confirm_message;
    public GameObject query_message;
    public GameObject Button_network_wrong1;
    public Transform Text_network_wrong1;
    public Transform text_install_message;
    public static string orderid;
    public GameObject VIP_fail;


    void Start()
    {
        orderid = PlayerPrefs.GetString("OrderId", string.Empty);

        // An order saved by an earlier run that was never cleared is queried again at startup.
        if (orderid != string.Empty && orderid.Contains("|"))
        {
            unity_pay_query();
        }
    }

    void OnPay_Succeed(string money)  //支付宝支付成功回调
    {
        // Only two-character amounts are granted; any other length does nothing here.
        if (money.Length == 2)    //交易成功    Stone
        {
            GetComponent<stone_control>().give_user_cargo(int.Parse(money));   //访问嵌入其中的脚本stone_control

            Invoke("play_confirm_music", 1f);  //支付成功提示

            Invoke("clear_orderid", 0.41f);   //充值成功要清空orderid的数据

            Confirm_message.SetActive(true);


        }

    }

    void OnPay_Unknow(string money)  //支付宝支付完成回调 ---完成至少调用一次查询
    {
        Invoke("unity_pay_query", 2f);
        query_message.SetActive(true);
        Invoke("Donot_show_wait_info", 3.7f);

    }

    void OnPay_Fail(string money)
    {
        //取消支付、或重复支付、或其他错误

        Button_network_wrong1.SetActive(true);

        Text_network_wrong1.GetComponent<UILabel>().text = money;

        Invoke("unity_pay_query", 0.9f);   //支付失败的话，1秒后查一次，以防万一

    }

    void OnPay_OrderId(string orderId) //返回支付宝支付分配的订单id
    {
        // Persisted so the order survives a restart and Start can query it.
        PlayerPrefs.SetString("OrderId", orderId);
        orderid = orderId;
    }



    void On_No_Zhifubao(string money)
    {
        text_install_message.GetComponent<UILabel>().text = "[0080ff]检测到您[-][ff0000]未安装支付宝[-]\n [0080ff]如果您不想用支付宝[-]\n[0080ff]可以联系微信客服\n我们提供[-][ff0000]人工购买服务[-]";

        // The Android install call runs seven seconds after the message is shown.
        Invoke("call_jar_install", 7f);
    }

    void On_No_Weixin(string money)
    {
        GetComponent<Menu1_START_button>().Button_vip_cancel();
        VIP_fail.SetActive(true);
    }


    void call_jar_install()   //安装完支付宝，platform的sdk接口，尝试性的再安装一次
    {
        try
        {
            AndroidJavaClass AndroidJavaClass = new AndroidJavaClass("net.alradex.tank.UnityHelper");
            AndroidJavaClass.CallStatic("inatall_zhifubao");

        }
        catch
        {

        }
    }

    void clear_orderid()   //支付成功要清空，否则该字符串内容会持续发送，导致不停的奖励
    {
        orderid = string.Empty;
        PlayerPrefs.SetString("OrderId", string.Empty);
        PlayerPrefs.SetString("query_time", "0");
    }


    void OnQuery_Succeed(string status)
    {
        if (status == "SUCCESS")   //SUCCESS代表支付成功，NOTPAY未支付
        {
            if (orderid != string.Empty && orderid.Contains("|"))
            {
                // Example: an order id "x|30" has the second part "30", which passes the length
                // check and grants 30.
                if (orderid.Split('|')[1].Length == 2)
                {
                    GetComponent<stone_control>().give_user_cargo(int.Parse(orderid.Split('|')[1]));
                    Invoke("play_confirm_music", 1f);
                }
            }
        }
        else if (status == "NOTPAY")
        {

        }

        // Runs for every status, NOTPAY included, so any answered query ends the pending order.
        clear_orderid();
    }

    void OnQuery_Fail(string status)
    {
        SET_arg.query_time++;
        PlayerPrefs.SetString("query_time", SET_arg.query_time.ToString());
        // Once the failure count reaches 7, the pending order is dropped.
        if (SET_arg.query_time >= 7)
        {
            clear_orderid();
        }

    }


    void unity_pay_query()
    {
        try
        {
            // Without a saved order containing '|' no query is made, and any exception from the
            // Java call is ignored.
            if (orderid != string.Empty && orderid.Contains("|"))
            {
                AndroidJavaClass AndroidJavaClass = new AndroidJavaClass("net.alradex.tank.UnityHelper");
                AndroidJavaClass.CallStatic("query", orderid.Split('|')[0], "Main Camera");
            }
        }
        catch
        {

        }

    }

    public void Button_quit_success()
    {
        Confirm_message.SetActive(false);
    }
    public void Button_quit_fail()
    {
        Button_network_wrong1.SetActive(false);
    }
    void Donot_show_wait_info()
    {
        query_message.SetActive(false);
    }


    void play_confirm_music()
    {
        GetComponent<AudioSource>().Play();
    }

}
