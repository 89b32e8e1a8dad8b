/*
 * Initializes an Android payment helper at startup and draws two test buttons, each starting a
 * 0.02 payment through the helper's static pay call. The fourth argument is "0" for the Alipay
 * button and "1" for the WeChat button, and results come back to the object named unityObj.
 */
using UnityEngine;

public class pay : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AndroidJavaClass AndroidJavaClass = new AndroidJavaClass("cn.bmob.pay.UnityHelper");   //传入APPid
        AndroidJavaClass.CallStatic("init", "你的appId");

    }

    // Update is called once per frame
    void Update()
    {

    }

    //给button绑定这个方法进行购买调起
    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 120, 40), "支付宝支付0.02元"))//支付宝支付
        {
            print("zhifubao");
            AndroidJavaClass AndroidJavaClass = new AndroidJavaClass("cn.bmob.pay.UnityHelper");
            AndroidJavaClass.CallStatic("pay", "商品名1", "描述1", "0.02", "0", "unityObj");
        }


        if (GUI.Button(new Rect(300, 100, 120, 40), "微信支付0.02元"))   //微信支付
        {

            print("weixin");
            AndroidJavaClass AndroidJavaClass = new AndroidJavaClass("cn.bmob.pay.UnityHelper");
            AndroidJavaClass.CallStatic("pay", "商品名2", "描述2", "0.02", "1", "unityObj"); //返回值约定：UnityObject.OnPay_Succeed/Fail()

        }

    }

}
