/*
 * Looks up prefab templates and descriptors by path under this object's Generics, Skins, Weapons
 * and Levels children. Fetching a level descriptor also swaps sprites: it unloads the previously
 * fetched descriptor's platform sprites, loads the new one's, and asks Resources to free unused
 * assets. Every caller of getLevelDescriptor, including the boss-fight queries, triggers that
 * swap.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTemplates : MonoBehaviour {
	/// <summary>
	/// Descriptor whose platform sprites are currently loaded; it stays null until the first
	/// getLevelDescriptor call.
	/// </summary>
	LevelDescriptor lastLevelDescriptor = null;
	public GameObject getPlayerTemplate(){
		return transform.Find ("Generics/Player").gameObject;
	}
	public GameObject getInfiniteBarTemplate(){
		return transform.Find ("Generics/FullWidthBar").gameObject;
	}
	public GameObject getCheckpointBar(){
		return transform.Find ("Generics/checkpointText").gameObject;
	}
	public GameObject getMarkerTemplate(){
		return transform.Find ("Generics/Marker").gameObject;
	}
	public GameObject getEndgameBarTemplate(){
		return transform.Find ("Generics/EndgameBar").gameObject;
	}
	public GameObject getTrailPoolTemplate(){
		return transform.Find ("Generics/TrailPool").gameObject;
	}
	public SkinDescriptor getSkinDescriptor(string name){
		return transform.Find ("Skins/" + name).gameObject.GetComponent<SkinDescriptor> ();
	}
	public BoxCollider2D getSkinCollider(string name){
		return transform.Find ("Skins/" + name).gameObject.GetComponent<BoxCollider2D> ();
	}
	/// <summary>
	/// Asking again for the same name unloads and then reloads that level's sprites. An unknown
	/// name makes Find return null, and the .gameObject access throws.
	/// </summary>
	public LevelDescriptor getLevelDescriptor(string name){
		if (lastLevelDescriptor != null) {
			lastLevelDescriptor.UnloadPlatformSprites ();
		}
		
		LevelDescriptor result = transform.Find ("Levels/" + name).gameObject.GetComponent<LevelDescriptor> ();
		result.LoadPlatformSprites ();
		lastLevelDescriptor = result;
		
		Resources.UnloadUnusedAssets ();
		
		return result;
	}
	public WeaponDescriptor getWeaponDescriptor(string name){
		return transform.Find ("Weapons/" + name).gameObject.GetComponent<WeaponDescriptor> ();
	}
	public List<WeaponDescriptor> getAllWeaponDescriptors(){
		return getGenericList<WeaponDescriptor> ("Weapons");
	}
	public List<ParallaxBackground> getLevelBackgrounds(string name){
		return getGenericList<ParallaxBackground> ("Levels/" + name + "/Backgrounds");
	}
	public List<ParallaxBackgroundPatterned> getLevelBackgroundPatterns(string name){
		return getGenericList<ParallaxBackgroundPatterned> ("Levels/" + name + "/Backgrounds");
	}
	public List<LevelDescriptor> getAllLevelDescriptors(){
		return getGenericList<LevelDescriptor> ("Levels");
	}
	public List<SkinDescriptor> getAllSkinDescriptors(){
		return getGenericList<SkinDescriptor> ("Skins");
	}
	public bool levelHasBossfight(string name){
		return getLevelDescriptor (name).bossController != null;
	}
	public BossController getBossfightController(string name){
		return getLevelDescriptor (name).bossController;
	}
	public List<MissionDescriptor> getAllLevelMissions(string name){
		return getGenericList<MissionDescriptor> ("Levels/" + name + "/Missions");
	}	
	/// <summary>
	/// GetComponentsInChildren searches the whole subtree, including root and excluding inactive
	/// objects. The parent check keeps only components on direct children of root, and the cast
	/// drops non-MonoBehaviour components. An unknown path yields an empty list, not null.
	/// </summary>
	public List<T> getGenericList<T>(string path){
		Transform root = transform.Find (path);
		if (root) {
			T[] components = root.GetComponentsInChildren<T>();
			List<T> list = new List<T>();
			MonoBehaviour behaviour = null;
			foreach(T c in components){
				behaviour = c as MonoBehaviour;
				if(behaviour && behaviour.transform.parent == root)
					list.Add(c);
			}
			return list;
		}
		return new List<T>();
	}
}
