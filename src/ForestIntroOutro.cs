/*
 * Forest variant: it spawns and rescales the start bar, then ends the intro at once, skipping the
 * camera pan, start screen and world pre-generation; the end bar is rescaled after the default
 * spawn.
 */
using UnityEngine;

public class ForestIntroOutro : DefaultIntroOutro {
	public float forestStartBarScaleX = 1;
	public float forestStartBarScaleY = 1;
	public float forestEndBarScaleX = 1;
	public float forestEndBarScaleY = 1;

	public override void OnBeginIntro(){
		gameControl = GameControl.Instance;
		gameTemplates = gameControl.gameTemplates;

		default_OnBeginIntro ();
		startBar.transform.localScale = new Vector3 (forestStartBarScaleX, forestStartBarScaleY, 1);
		// Because this runs immediately, the start bar turns into a trigger and the player jumps
		// as soon as the level begins.
		default_introEnd ();
	}

	public override void OnEndLevel(WorldGenerator gen){
		default_OnEndLevel (gen);
		endgameBar.transform.localScale = new Vector3 (forestEndBarScaleX, forestEndBarScaleY, 1);
	}
}
