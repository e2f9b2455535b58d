/*
 * Counts CoinPickup events and finishes the mission when the count reaches targetNumber; a
 * persistent mission resumes from its saved progress.
 */
using UnityEngine;

public class MissionCollectNCoins : MonoBehaviour {
	public int targetNumber = 0;
	public bool persistent = false;
	int counter = 0;

	void OnMissionInit(){
		if (persistent) {
			counter = GetComponent<MissionDescriptor> ().GetProgressInt ();
			Debug.Log ("Coin mission progress: " + counter);
		} else {
			counter = 0;
		}
	}

	void OnMissionEvent(MissionControl.EventFrame evt){
		if (evt.eventName == "CoinPickup") {
			counter++;
			// With targetNumber 0 the first pickup already finishes. A persistent mission resumed
			// at 7 with target 10 finishes on the third pickup. Destroying the component stops
			// further counting.
			if (counter >= targetNumber) { 
				gameObject.SendMessage ("sig_MissionFinished");
				OnMissionExit ();
				Destroy (this);
			}
		}
	}



	void OnMissionExit(){
		SendMessage ("sig_MarkProgressInt", counter);
	}
}
