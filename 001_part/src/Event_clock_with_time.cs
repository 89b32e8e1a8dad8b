using UnityEngine;

public class Event_clock_with_time : TNBehaviour 
{
    private float signal_tick;//每一秒的 一个时间戳
    public static bool _1s_ad = false;    //是否 1 s	
    /// <summary>
    /// Cycles from 1 to 30. All scripts compare it with modulo to schedule work on a shared beat.
    /// </summary>
    public static int i_stamp = 0;   //时间戳（1~30 循环）
    public static bool every_9_stamp = false;
    public static GameObject[] players_list;

    void Awake()
    {
        //信号(1s)
        signal_tick = Time.time; // tick为时间戳   
        i_stamp = 1;
        _1s_ad = false;
        System_Find_Players_with_Tag();
        Invoke("System_Find_Players_with_Tag", 1.8f);
    }

    void Update()//1s
    {
        make_an_Event_clock();
        if (TNManager.isHosting)
        {
            // Every 15s the host pushes its stamp so clients that have drifted realign.
            if (_1s_ad && i_stamp % 15 == 0)
            {
                tno.Send("Sync_the_EventClock", TNet.Target.Others, i_stamp, signal_tick); //广播( 信号tick )
            }
        }
        if (_1s_ad && i_stamp % 15 == 0)//每 15 秒 刷新 一次 PLAYER列表
        {
            System_Find_Players_with_Tag();
        }
    }
    void make_an_Event_clock()  //制作信号开关=1sec
    {
        // Ticks when more than 1s has passed since the last tick. Leftover time is dropped, so
        // each tick lasts at least one frame beyond 1s.
        if (Time.time - signal_tick > 1f)        //如果时间差 距离 大于 1秒，信号开关 开启
        {
            i_stamp=i_stamp+1;         //时钟的秒 + 1
            signal_tick = Time.time;   //时间统计 刷新 时间
            _1s_ad = true;
        }
        else
        {
            _1s_ad = false;         //如果时间差 距离 小于 1秒，信号开关 关闭
        }
        if (i_stamp > 30) //共用一个停表(0.5分钟)
        {   
            i_stamp = 1;
        }
    }
    public static int easy_to_modify_time(int n)//回朔停表
    {
        // Adds n and wraps at 30. For example, stamp 28 with n = 5 gives 3. Valid for n from 0 to
        // 30.
        int temp = i_stamp + n;
        if (temp > 30)
        {
            temp = temp - 30;
        }
        return temp;
    }
    [TNet.RFC]
    void Sync_the_EventClock(int new_i_stamp, float new_signal_tick)
    {
        i_stamp = new_i_stamp;
        // The host's tick time is ignored because Time.time differs per machine. The clock is
        // restarted locally, just under 1s before the next tick.
        signal_tick = Time.time-0.05f;
    }
    void System_Find_Players_with_Tag()//刷新 PLAYER列表
    {
        players_list = GameObject.FindGameObjectsWithTag("Player");
    }
}
