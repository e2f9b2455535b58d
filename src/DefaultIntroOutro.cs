/*
 * Runs the level start and end sequences. OnBeginIntro spawns a solid full-width start bar at the
 * platform root's origin and snaps the camera high above it. It then generates the world up to y
 * 40 and shows the start screen. After 0.1 s the camera eases down; six seconds later the camera
 * is released, the start bar becomes a trigger, the player jumps and OnIntroFinished is sent.
 * OnEndLevel spawns the end bar at the generator's current height. Subclasses reuse the protected
 * default_ steps in their own order, and both bars are stored here and on GameControl.
 */
using UnityEngine;
using System.Collections;

public class DefaultIntroOutro : MonoBehaviour {
	protected GameControl gameControl;
	protected GameTemplates gameTemplates;
	protected GameObject startBar;
	protected GameObject endgameBar;
	/// <summary>
	/// The two fields are cached first because every default_ step reads gameControl or
	/// gameTemplates.
	/// </summary>
	public virtual void OnBeginIntro(){
		gameControl = GameControl.Instance;
		gameTemplates = gameControl.gameTemplates;

		default_OnBeginIntro ();
		
		default_introInit ();
	} 

	public virtual void OnEndLevel(WorldGenerator gen){
		default_OnEndLevel (gen);
	}

	protected void default_OnBeginIntro(){
		gameplaySpawnStartBar (gameControl.currentLevelDescriptor.customStartBar, gameControl.currentLevelDescriptor.customStartBarChild);
	}

	protected void default_OnEndLevel(WorldGenerator gen){
		gameplaySpawnEndBar (gen.currentY, gameControl.currentLevelDescriptor.customEndBar, gameControl.currentLevelDescriptor.customEndBarChild);
	}

	/// <summary>
	/// A custom child object replaces the bar's sprite only when no custom sprite is given.
	/// Otherwise the sprite is assigned as is, so with both arguments null the bar ends up with no
	/// sprite. The reparented custom child keeps its world position.
	/// </summary>
	protected void gameplaySpawnStartBar(Sprite customSprite, GameObject customStartBar){
		GameObject startBarObj = Instantiate (gameTemplates.getInfiniteBarTemplate (), Vector3.zero, Quaternion.identity);
		startBarObj.transform.FindChild ("End").gameObject.SetActive (false);
		
		if (customStartBar != null && customSprite == null) {
			startBarObj.GetComponent<SpriteRenderer> ().sprite = null;
			customStartBar.transform.SetParent (startBarObj.transform);
		} else {
			startBarObj.GetComponent<SpriteRenderer> ().sprite = customSprite;
		}
		
		startBarObj.SetActive (true);
		startBarObj.GetComponent<BoxCollider2D> ().isTrigger = false;
		// With worldPositionStays false the bar takes local coordinates under the platform root,
		// and the next line pins it to that root's origin.
		startBarObj.transform.SetParent (GameControl.Instance.GameWorld_Platforms.transform, false);
		startBarObj.transform.localPosition = new Vector3 (0,0,0);
		startBar = startBarObj;
		gameControl.startBar = startBarObj;
	}

	protected void gameplaySpawnEndBar(float ypos, Sprite customSprite, GameObject customEndBar){
		GameObject endBarObj = Instantiate (gameTemplates.getInfiniteBarTemplate (), Vector3.zero, Quaternion.identity);
		endBarObj.transform.FindChild ("End").gameObject.SetActive (true);
		
		if (customSprite == null && customEndBar != null) {
			endBarObj.GetComponent<SpriteRenderer> ().sprite = null;
			customEndBar.transform.SetParent (endBarObj.transform);
		} else {
			endBarObj.GetComponent<SpriteRenderer> ().sprite = customSprite;
		}
		
		endBarObj.SetActive (true);
		endBarObj.transform.SetParent (GameControl.Instance.GameWorld_Platforms.transform, false);
		endgameBar = endBarObj;
		endBarObj.transform.localPosition = new Vector3 (0, ypos, 0);
		gameControl.endgameBar = endgameBar;
	}


	/// <summary>
	/// The start bar must already exist, because default_introEnd, reached later through the
	/// coroutine, reads startBar.
	/// </summary>
	protected void default_introInit(){
		gameControl.myPlayer.constantJumping = false;
		gameControl.camera.GetComponent<GameCamera> ().targetPos = new Vector3 (0, 30, 0);
		gameControl.camera.GetComponent<GameCamera> ().setPositionToDestinationTargetPos ();
		gameControl.camera.GetComponent<GameCamera> ().freeMotion = true;
		gameControl.GetComponent<WorldGenerator> ().generateUntilY (40);

		gameControl.SendMessage ("msg_showStartScreen");

		StartCoroutine (default_introAnimation ());
	}

	protected IEnumerator default_introAnimation(){
		yield return new WaitForSeconds (0.1f);
		gameControl.camera.GetComponent<GameCamera> ().targetPos = new Vector3 (0, 4, 0);
		gameControl.camera.GetComponent<GameCamera> ().dampTime = 1.5f;
		yield return new WaitForSeconds (6);
		default_introEnd ();
	}

	protected void default_introEnd(){
		gameControl.camera.GetComponent<GameCamera> ().freeMotion = false;
		// From here on the start bar no longer blocks bodies and only reports overlaps.
		startBar.GetComponent<BoxCollider2D> ().isTrigger = true;
		gameControl.myPlayer.jump (1.3f, false);
		gameControl.SendMessage ("OnIntroFinished");
	}


}
