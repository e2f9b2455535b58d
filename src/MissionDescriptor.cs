/*
 * Stores mission completion and integer progress in PlayerPrefs under keys built from the level
 * and mission codenames. It also handles the sig_ messages sent by mission components on the same
 * GameObject.
 */
using UnityEngine;

public class MissionDescriptor : MonoBehaviour {
	const int MISSIONLOCK_UNLOCKED = 0x1b;

	/// <summary>
	/// This field hides the inherited Object.name, so desc.name elsewhere reads this text rather
	/// than the GameObject's name.
	/// </summary>
	public string name = string.Empty;
	public string codename = string.Empty;

	/// <summary>
	/// For level proto1 and codename coins the key is mission_proto1_coins, and progress uses
	/// mission_proto1_coins_pint.
	/// </summary>
	public void MarkAsFinished(string levelCodename){
		PlayerPrefs.SetInt ("mission_" + levelCodename + "_" + codename, MISSIONLOCK_UNLOCKED);
	}

	/// <summary>
	/// A missing key reads as 0, so a mission counts as finished only after MarkAsFinished has
	/// stored the marker value.
	/// </summary>
	public bool IsFinished(string levelCodename){
		return PlayerPrefs.GetInt ("mission_" + levelCodename + "_" + codename) == MISSIONLOCK_UNLOCKED;
	}

	public void MarkProgressInt(string levelCodename, int progress){
		PlayerPrefs.SetInt ("mission_" + levelCodename + "_" + codename + "_pint", progress);
	}

	public int GetProgressInt(string levelCodename){
		return PlayerPrefs.GetInt ("mission_" + levelCodename + "_" + codename + "_pint");
	}

	
	public int GetProgressInt(){
		return GetProgressInt(GameControl.Instance.currentLevelDescriptor.codename);
	}
	
	void sig_MarkProgressInt(int progress){
		MarkProgressInt(GameControl.Instance.currentLevelDescriptor.codename, progress);
	}

	/// <summary>
	/// Completion is stored under GameControl.requestLevelName, while progress uses the current
	/// level descriptor's codename.
	/// </summary>
	void sig_MissionFinished(){
		Debug.Log ("Mission " + gameObject.name + " finished!");
		GameControl.Instance.mention_missionComplete (this);
		MarkAsFinished (GameControl.Instance.requestLevelName);
		MissionControl.Unregister (this);
	}
}
