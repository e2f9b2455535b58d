using System;
using UnityEngine;

/// <summary>
/// The rate-us prompt is this object itself, inactive while hidden.
/// </summary>
public class RateUS : MonoBehaviour {

	public void rateUS() {
		// The same gate as Menu.showRateUs: level_2_underground2 finished, not yet rated, and more
		// than 6 hours since the last prompt was put off.
		if (CarrotPrefs.GetIsFinished("level_2_underground2") && !CarrotPrefs.RateUS && DateTime.Now.AddHours(-6).Ticks > CarrotPrefs.lastRateUSTime)
			gameObject.SetActive(true);
	}

	public void external_rate() {
		gameObject.SetActive(false);
		CarrotPrefs.RateUS = true;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + CarrotConfig.IOSId);
		else
			Application.OpenURL("market://details?id=" + CarrotConfig.AndroidId);
	}

	public void external_later() {
		gameObject.SetActive(false);
		CarrotPrefs.lastRateUSTime = DateTime.Now.Ticks;
	}
}
