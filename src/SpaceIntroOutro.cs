/*
 * Space intro: no start bar is spawned. Instead the player starts far below the origin with
 * gravity off and a constant upward velocity, and the camera follows it with constraints disabled.
 * After six seconds gravity and camera constraints are restored and OnIntroFinished is sent. The
 * level end uses the default end bar.
 */
using UnityEngine;
using System.Collections;

public class SpaceIntroOutro : DefaultIntroOutro {
	float originalGravity;
	float entryVelocity = 10;
	float entryTime = 5f;

	public override void OnBeginIntro(){
		gameControl = GameControl.Instance;
		gameTemplates = gameControl.gameTemplates;

		// The player starts at y = -10 * 5 = -50, so the entry velocity alone would carry it to y
		// 0 in entryTime seconds.
		gameControl.playerInstance.transform.localPosition = new Vector3 (0,-entryVelocity*entryTime, -1);

		// The gravity scale is read before zeroing so introAnimation can restore it.
		originalGravity = gameControl.myPlayer.getGravityScale ();
		gameControl.myPlayer.setGravityScale (0);
		gameControl.playerInstance.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, entryVelocity);

		gameControl.GetComponent<WorldGenerator> ().generateUntilY (10);

		StartCoroutine (introInit ());
	} 

	public override void OnEndLevel(WorldGenerator gen){
		default_OnEndLevel (gen);
	}

	IEnumerator introInit(){
		gameControl.SendMessage ("msg_showStartScreen");
		gameControl.camera.GetComponent<GameCamera> ().targetPos = new Vector3 (0, -entryVelocity*entryTime, 0);
		gameControl.camera.GetComponent<GameCamera> ().setPositionToDestinationTargetPos ();
		gameControl.camera.GetComponent<GameCamera>().target = gameControl.playerInstance.transform;
		gameControl.camera.GetComponent<GameCamera> ().disableConstraints = true;

		yield return StartCoroutine (introAnimation ());
	}


	IEnumerator introAnimation(){
		gameControl.camera.GetComponent<GameCamera> ().dampTime = 0.05f;
		yield return new WaitForSeconds (6);

		gameControl.myPlayer.setGravityScale (originalGravity);
		gameControl.camera.GetComponent<GameCamera> ().disableConstraints = false;
		gameControl.SendMessage ("OnIntroFinished");
	}
}
