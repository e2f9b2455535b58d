/*
 * Counts EnemyHitKill events, optionally resuming from saved progress, and finishes the mission
 * and saves its count once targetNumber is reached.
 */
using UnityEngine;

public class MissionDestroyNEnemies : MonoBehaviour {
	public int targetNumber = 0;
	public bool persistent = false;
	int counter = 0;
	
	void OnMissionInit(){
		if (persistent)
			counter = GetComponent<MissionDescriptor> ().GetProgressInt ();
		else
			counter = 0;
	}
	
	void OnMissionEvent(MissionControl.EventFrame evt){
		if (evt.eventName == "EnemyHitKill") {
			counter++;
			if (counter >= targetNumber) { 
				gameObject.SendMessage ("sig_MissionFinished");
				OnMissionExit ();
				// Only this component is destroyed; sig_MissionFinished unregisters the
				// MissionDescriptor.
				Destroy (this);
			}
		}
	}
	
	/// <summary>
	/// Saves the counter as progress, both when the target is reached and when
	/// MissionControl.EndAllMissions broadcasts OnMissionExit.
	/// </summary>
	void OnMissionExit(){
		SendMessage ("sig_MarkProgressInt", counter);
	}
}
