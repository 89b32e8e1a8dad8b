using UnityEngine;
using System.Collections;
using System;

public partial class BatteryAndTime : MonoBehaviour {

	void Start () {
		StartCoroutine(CheckTime());
		StartCoroutine(CheckBattery());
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
			batteryText = GetBatteryLevel().ToString();
			yield return new WaitForSeconds(300);
		}
	}
}
