using UnityEngine;
using System.Collections;
using System;

public class BatteryAndTime : MonoBehaviour {

    public string battery = string.Empty;// 电量
    public string currTime = string.Empty;// 当前时间  
    void Start()
    {
        StartCoroutine("UpdataTime");// 时间  
        StartCoroutine("UpdataBattery");// 电量  
    }
    IEnumerator UpdataTime()
    {
        while (true)
        {
            // "hh" is a 12-hour clock with no AM/PM marker.
            currTime = DateTime.Now.ToString("hh:mm");// 这是 时间  
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator UpdataBattery()// This method of executing the battery  
    {
        while (true)
        {
            int battery_value = getBatteryValue(); // 这是 电量  
            // On -1 the last good battery value is kept.
            if (battery_value == -1)
            {

            }
            else
            {
                battery = battery_value.ToString();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private int getBatteryValue()// This method is real-time battery value  
    {
        try
        {
            // This sysfs path exists only on Linux-based systems such as Android. Elsewhere the
            // read throws and -1 is returned.
            String batteryValue = System.IO.File.ReadAllText("/sys/class/power_supply/" + "battery" + "/capacity");
            int value=int.Parse(batteryValue);            
            return value;
        }
        catch (Exception)
        {
              
        }
        return -1;
    }
}
