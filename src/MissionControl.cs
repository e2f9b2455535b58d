/*
 * Keeps the list of active mission descriptors and fans gameplay events out to them. Each
 * descriptor's GameObject receives OnMissionEvent with an EventFrame, and mission components react
 * through SendMessage. Missions are cloned from level templates under GameWorld/Hidden, registered
 * and initialised, while already finished ones are skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionControl : MonoBehaviour {

	public static void Event(string eventName, Object data = null){
		GameControl.Instance.missions.SendEvent (eventName, data);
	}

	/// <summary>
	/// Removal waits until the end of the frame because missions unregister from inside
	/// OnMissionEvent. At that point SendEvent is still iterating activeMissions with foreach, and
	/// removing then would break the enumeration.
	/// </summary>
	public static void Unregister(MissionDescriptor desc){
		GameControl.Instance.missions.DeferedMissionUnregister (desc);
	}

	public void DeferedMissionUnregister(MissionDescriptor desc){
		StartCoroutine (_DeferedMissionUnregister(desc));
	}

	IEnumerator _DeferedMissionUnregister(MissionDescriptor desc){
		yield return new WaitForEndOfFrame ();
		UnregisterMission (desc);
	}

	public List<MissionDescriptor> activeMissions;

	public void UnregisterMission(MissionDescriptor desc){
		activeMissions.Remove (desc);
	}

	public void RestartMissionControl(){
		activeMissions = new List<MissionDescriptor> ();
	}

	public void AddMission(MissionDescriptor desc){
		activeMissions.Add (desc);
	}

	public void AddAllMissions(List<MissionDescriptor> desclist){
		foreach(MissionDescriptor desc in desclist)
			activeMissions.Add (desc);
	}

	/// <summary>
	/// The clone is activated only after it is parented under GameWorld/Hidden, so it comes alive
	/// there.
	/// </summary>
	public GameObject CreateMissionObject(GameObject original){
		Transform hidden = GameObject.Find("GameWorld/Hidden").transform;
		GameObject clone = Instantiate (original);
		clone.transform.SetParent (hidden, false);
		clone.SetActive (true);
		return clone;
	}

	/// <summary>
	/// Registers and initialises the clone's descriptor, not the template's; calling
	/// InitializeMissions afterwards would send OnMissionInit a second time.
	/// </summary>
	public void CreateMissionObjectsForAll(string levelCodename, List<MissionDescriptor> desclist){
		foreach (MissionDescriptor desc in desclist) {
			if (desc.IsFinished(levelCodename)) {
			} else {
				GameObject go = CreateMissionObject (desc.gameObject);
				AddMission (go.GetComponent<MissionDescriptor> ());
				go.SendMessage("OnMissionInit");
			}
		}
	}

	/// <summary>
	/// DontRequireReceiver lets descriptors without an exit handler pass silently, unlike the Init
	/// and Event broadcasts.
	/// </summary>
	public void EndAllMissions(){
		foreach(MissionDescriptor desc in activeMissions)
			desc.SendMessage ("OnMissionExit", SendMessageOptions.DontRequireReceiver);
	}

	public void InitializeMissions(){
		foreach (MissionDescriptor desc in activeMissions)
			desc.gameObject.SendMessage ("OnMissionInit");
	}

	public void SendEvent(string eventName, Object data = null){
		foreach (MissionDescriptor desc in activeMissions) {
			desc.gameObject.SendMessage ("OnMissionEvent", new EventFrame(eventName,data));
		}
	}

	public class EventFrame{
	public string eventName;
	public Object data;
	public EventFrame(string name, Object data){
			eventName = name;
			this.data = data;
		}
	}


}
