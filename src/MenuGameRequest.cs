/*
 * Holds the level, skin and weapon codenames requested from the menu and keeps them across scene
 * loads.
 */
using UnityEngine;

public class MenuGameRequest : MonoBehaviour {
	public string requestLevelCodename = "proto1";
	public string requestSkinCodename = "Chlopiec";
	public string requestWeaponCodename = "Canon";

	void Awake(){
		DontDestroyOnLoad (gameObject);
	}
}
