using UnityEngine;
using System.Collections;
using System;

public class BatteryAndTime : MonoBehaviour {

    public string battery = string.Empty;// 电量
    public string currTime = string.Empty;// 当前时间  
    public string timeText = string.Empty;
    public string batteryText = string.Empty;
    void Start()
    {
        StartCoroutine("UpdataTime");// 时间  
        StartCoroutine("UpdataBattery");// 电量  
		StartCoroutine(CheckTime());
		StartCoroutine(CheckBattery());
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

	IEnumerator CheckTime() {
		DateTime now = System.DateTime.Now;
		timeText = string.Format("{0}:{1:D2}", now.Hour, now.Minute);
		// Waiting 60 minus the current second lands the next refresh on the minute boundary; at
		// 12:04:45 this waits 15 seconds.
		yield return new WaitForSeconds(60 - now.Second); // Only granular to the minute so not necessary to update EVERY second
		// Multiple while loop to correct for first-time syncronization
		while (true) {
			now = System.DateTime.Now;
			timeText = string.Format("{0}:{1:D2}", now.Hour, now.Minute);
			// Fixed 60-second waits can drift from the boundary, since frame timing delays each
			// resume.
			yield return new WaitForSeconds(60);
		}
	}

	IEnumerator CheckBattery() {
		for (;;) {
			batteryText = getBatteryValue().ToString();
			yield return new WaitForSeconds(300);
		}
	}
}
