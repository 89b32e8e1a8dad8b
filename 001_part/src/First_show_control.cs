/*
 * Drives the opening panels: 11.3 seconds after start panel3 appears, the first button swaps it
 * for panel2, the second swaps panel2 for panel1 and shows a start toast, and the third hides all
 * three and asks the local player's HP manager to explain how to play.
 */
using UnityEngine;


public class First_show_control : MonoBehaviour
{
    //---------------------------------开场UI界面！（开始） 
    public GameObject panel1, panel2, panel3;
    private Screen_Message_Manger screen_log;
    void Start()
    {
        // The label is looked up once here and used only by the second button's toast.
        screen_log = GameObject.Find("/UI Root/Panel_normal_control/Label_Message").GetComponent<Screen_Message_Manger>();
        Invoke("show_msg", 11.3f);
    }
    void show_msg()
    {
        panel3.SetActive(true);
    }
    public void B_Touch_Msg1() //点击 第一个 UI 按钮
    {
        panel3.SetActive(false);
        panel2.SetActive(true);
    }
    public void B_Touch_Msg2() //点击 第二个 UI 按钮
    {
        panel2.SetActive(false);
        panel1.SetActive(true);
        screen_log.toast_msg("游戏开始！");
    }
    public void B_Touch_Msg3()//点击 第三个 UI 按钮 游戏开始
    {
        panel1.SetActive(false);
        panel3.SetActive(false);
        panel2.SetActive(false);
        show_how_to_play();
    }
    void show_how_to_play()
    {
        if (Player_control.local_player != null)
        {
            Player_control.local_player.GetComponent<main_HP_manager>().tell_how_to_play();
        }
    }
    //---------------------------------开场UI界面！（结束） 
}
