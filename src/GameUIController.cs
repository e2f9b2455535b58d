/*
 * Drives the in-game canvas. Awake wires the pause Resume and game-over Continue buttons, and the
 * msg_ methods, reached by SendMessage, show the pause, start, tap-control, game-over and
 * level-complete panels. The start screen lists the active missions' names, fades in over about
 * two seconds of fixed steps, holds one second and fades out. Game over and level complete share
 * one panel and play GameControl's mention list from its last entry back. Each mention fades in,
 * optionally counts its number up, and is removed; the Continue button stays hidden while an
 * important mention remains.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class GameUIController : MonoBehaviour {

	public Canvas UICanvas;

	/// <summary>
	/// Each path must exist under the canvas, or Find returns null and the .gameObject access
	/// throws during Awake.
	/// </summary>
	void initializeUI(){

		//PauseScreen/ResumeButton
		GameObject pauseResumeButtonGO = UICanvas.transform.Find ("PauseScreen/ResumeButton").gameObject;
		Button pauseResumeButton = pauseResumeButtonGO.GetComponent<Button> ();
		pauseResumeButton.onClick.AddListener (delegate() {
			external_resumeButton();
		});

		//GameOverScreen/Button
		GameObject gameover_gameoverButtonGO = UICanvas.transform.Find ("GameOverScreen/Button").gameObject;
		Button gameover_gameoverButton = gameover_gameoverButtonGO.GetComponent<Button> ();
		gameover_gameoverButton.onClick.AddListener (delegate() {
			external_gameOverContinueButton();
		});

		UICanvas.gameObject.SetActive (true);

	}

	void Awake(){
		initializeUI ();
	}

	//Pause screen
	void external_exitToMenu(){
		gameObject.SendMessage ("msg_exitToMenu");
	}

	/// <summary>
	/// Resume hides only the pause panel and leaves the rest of the canvas on, then forwards
	/// msg_GameResume to the components on this GameObject.
	/// </summary>
	void external_resumeButton(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("PauseScreen").gameObject.SetActive (false);
		gameObject.SendMessage ("msg_GameResume");
	}

	//Gameover screen

	void external_gameOverContinueButton(){
		gameObject.SendMessage ("msg_gameOverContinue");
	}

	//work methods

	void msg_showPauseScreen(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("PauseScreen").gameObject.SetActive (true);
	}

	void msg_showStartScreen(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("StartGameScreen").gameObject.SetActive (true);
		StartCoroutine (showStartScreenAnim ());
	}

	void msg_useTapControl(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("Control").gameObject.SetActive (true);
	}

	IEnumerator showStartScreenAnim(){
		yield return StartCoroutine(startscreenanim_co(false));
		yield return new WaitForSeconds (1.0f);
		yield return StartCoroutine (hideStartScreenAnim ());
	}

	/// <summary>
	/// The loop runs while accum is at most 2, so a fade spans a little over two seconds of fixed
	/// steps. Forward, the panel alpha climbs to 0.5 and the text alpha to 1; at accum 1 they are
	/// 0.25 and 0.5. Reverse mirrors this and reaches 0 at accum 2.
	/// </summary>
	IEnumerator startscreenanim_co(bool reverse){
		float accum = 0;

		// Each mission name is followed by two newlines, so missions A and B give A, a blank line,
		// B, a blank line, then Get Ready!.
		string objectiveStr = string.Empty;
		foreach (MissionDescriptor desc in GameControl.Instance.missions.activeMissions) {
			objectiveStr += desc.name + "\n\n";
		}
		objectiveStr += "Get Ready!";

		UICanvas.gameObject.transform.Find ("StartGameScreen/Text").GetComponent<Text> ().text = objectiveStr;

		while (accum <= 2.0f) {
			Color c = UICanvas.gameObject.transform.Find ("StartGameScreen").GetComponent<Image> ().color;
			if (reverse)
				c.a = Mathf.Clamp ((2.0f - accum) / 2.0f * 0.5f, 0.0f, 1.0f);
			else
				c.a = Mathf.Clamp (0.5f * accum / 2.0f, 0.0f, 1.0f);
			UICanvas.gameObject.transform.Find ("StartGameScreen").GetComponent<Image> ().color = c;

			c = UICanvas.gameObject.transform.Find ("StartGameScreen/Text").GetComponent<Text> ().color;
			if (reverse)
				c.a = Mathf.Clamp ((2.0f - accum) / 2.0f * 1.0f, 0.0f, 1.0f);
			else
				c.a = Mathf.Clamp (1.0f * accum / 2.0f, 0.0f, 1.0f);
			UICanvas.gameObject.transform.Find ("StartGameScreen/Text").GetComponent<Text> ().color = c;

			yield return new WaitForFixedUpdate ();
			accum += Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// After the fade-out the whole canvas is off for one fixed step and then back on, with
	/// StartGameScreen left inactive.
	/// </summary>
	IEnumerator hideStartScreenAnim(){
		yield return StartCoroutine (startscreenanim_co (true));
		UICanvas.gameObject.SetActive (false);
		UICanvas.gameObject.transform.Find ("StartGameScreen").gameObject.SetActive (false);
		yield return new WaitForFixedUpdate ();
		UICanvas.gameObject.SetActive (true);
	}

	void msg_hideStartScreen(){
		StartCoroutine (hideStartScreenAnim ());
	}

	void msg_showGameOverScreen(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("GameOverScreen").gameObject.SetActive (true);
		// While important mentions are queued the Continue button stays hidden; mentionIterator
		// shows it once none remain.
		if (GameControl.Instance.mention_hasImportantMentions ())
			hideGameoverButton ();
		else
			showGameoverButton ();
		StartCoroutine (mentionIterator ());
		UICanvas.gameObject.transform.Find ("GameOverScreen/Title").GetComponent<Text> ().text = "Game Over!";
		Debug.Log ("GameOver screen showing");
	}

	void msg_showLevelCompleteScreen(){
		UICanvas.gameObject.SetActive (true);
		UICanvas.gameObject.transform.Find ("GameOverScreen").gameObject.SetActive (true);
		if (GameControl.Instance.mention_hasImportantMentions ())
			hideGameoverButton ();
		else
			showGameoverButton ();
		
		UICanvas.gameObject.transform.Find ("GameOverScreen/Title").GetComponent<Text> ().text = "Level Complete!";
		StartCoroutine (mentionIterator ());
	}

	/// <summary>
	/// Alpha grows with fixed time and is clamped, so all three mention parts are fully opaque
	/// after one second; anim_mentionHide mirrors this down to 0.
	/// </summary>
	IEnumerator anim_mentionShow(){
		float accumulator = 0f;
		while (true) {
			yield return new WaitForFixedUpdate ();
			accumulator += Time.fixedDeltaTime;
			accumulator = Mathf.Clamp (accumulator, 0.0f, 1.0f);

			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Name").GetComponent<CanvasRenderer> ().SetAlpha (accumulator);
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Image").GetComponent<CanvasRenderer> ().SetAlpha (accumulator);
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Text").GetComponent<CanvasRenderer> ().SetAlpha (accumulator);
			if (accumulator >= 1.0f)
				break;
		}
	}

	IEnumerator anim_mentionHide(){
		float accumulator = 0f;
		while (true) {
			yield return new WaitForFixedUpdate ();
			accumulator += Time.fixedDeltaTime;
			accumulator = Mathf.Clamp (accumulator, 0.0f, 1.0f);

			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Name").GetComponent<CanvasRenderer> ().SetAlpha (1.0f - accumulator);
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Image").GetComponent<CanvasRenderer> ().SetAlpha (1.0f - accumulator);
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Text").GetComponent<CanvasRenderer> ().SetAlpha (1.0f - accumulator);
			if (accumulator >= 1.0f)
				break;
		}
	}

	/// <summary>
	/// Counts the shown number from 0 up to mention.number over time seconds. With number 250 and
	/// time 1, after 0.4 s the text reads prefix, 100, suffix. The last step clamps frac to 1, so
	/// the final text holds the exact number.
	/// </summary>
	IEnumerator anim_animateNumber(Text target, GameControl.EndgameMentions mention, float time){
		float accumulator = 0f;
		while (true) {
			yield return new WaitForFixedUpdate ();
			accumulator += Time.fixedDeltaTime;
			accumulator = Mathf.Clamp (accumulator, 0.0f, time);
			float frac = accumulator / time;

			target.text = mention.stringPrefix + Mathf.RoundToInt (frac * mention.number) + mention.stringSuffix;
			if (accumulator >= time)
				break;
		}
	}

	/// <summary>
	/// Works on the last list entry, so mentions play in reverse insertion order. An animated
	/// mention starts as prefix, 0, suffix and then counts up; any other mention shows only prefix
	/// and suffix, with no number. The entry is removed only after its hide animation ends.
	/// </summary>
	IEnumerator anim_pickNextMention(){
		List<GameControl.EndgameMentions> mentions = GameControl.Instance.mentions;
		GameControl.EndgameMentions mention = mentions [mentions.Count - 1];

		UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Name").GetComponent<Text> ().text = mention.title;
		if (mention.image) {
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Image").GetComponent<Image> ().sprite = mention.image;
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Image").gameObject.SetActive(true);
		}else{
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Image").gameObject.SetActive(false);
		}

		UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Text").GetComponent<Text> ().text = mention.stringPrefix + (mention.animateNumber ? "0" : string.Empty) + mention.stringSuffix;

		yield return StartCoroutine (anim_mentionShow ());

		if (mention.animateNumber) {
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine(anim_animateNumber (UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Text").GetComponent<Text> (), mention, 1f));
			yield return new WaitForSeconds (2f);
		} else {
			UICanvas.gameObject.transform.Find ("GameOverScreen/Mention/Text").GetComponent<Text> ().text = mention.stringPrefix + mention.stringSuffix;
			yield return new WaitForSeconds (2f);
		}
		yield return StartCoroutine (anim_mentionHide ());
		GameControl.Instance.mentions.RemoveAt (mentions.Count - 1);
	}

	/// <summary>
	/// Plays mentions one at a time until the list is empty. On an empty list nothing runs, and the
	/// button keeps the state the caller set.
	/// </summary>
	IEnumerator mentionIterator(){
		while (GameControl.Instance.mentions.Count > 0) {
			yield return StartCoroutine (anim_pickNextMention ());
			if (!GameControl.Instance.mention_hasImportantMentions ())
				showGameoverButton ();
		}
	}

	void hideGameoverButton(){
		UICanvas.transform.Find ("GameOverScreen/Button").gameObject.SetActive (false);
	}

	void showGameoverButton(){
		UICanvas.transform.Find ("GameOverScreen/Button").gameObject.SetActive (true);
	}
}
