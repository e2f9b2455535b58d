/*
 * A boss enemy with one action loop that picks named coroutines at random, as Boss_9 does. Its
 * laser beam is stretched from its sprite down to the end-game bar while shouldShoot is true.
 * action_moveTo also refreshes the beam on every step while firing, so the beam follows the
 * satellite as it moves. A shield child spins all the time in Update.
 */
using System.Collections;
using UnityEngine;
using System;

public class Satelite : Enemy_Base {
	
	/// <summary>
	/// play_sound appears twice, so two of five draws pick it. The reroll compares names, so
	/// neither copy can follow a play_sound.
	/// </summary>
	static string [] BossActionList = {
		"action_moveToRandPos",
		"action_shoot",
		"action_shootWithMove",
		"play_sound",
		"play_sound"
	};
	
	string lastAction = "*no_action*";
	bool facingRight = true;

	Vector3 startPos;
	/// <summary>
	/// Here this flag is the beam state: Update flickers the beam, and action_moveTo and shoot
	/// resize it, only while it is true.
	/// </summary>
	bool shouldShoot = false;
	float shootROF = 0.5f;

	Transform projectile;
	Transform kulki;

	int beamFrameCount;

	void Update() {
		// Looks the shield up by name every frame and spins it 75 degrees per second.
		Transform shield = transform.FindChild("Shield");
		shield.Rotate(0, 0, 75*Time.deltaTime);

		if (shouldShoot) {
			// While the beam is on it mirrors horizontally every 15 frames, and its discharge
			// child mirrors horizontally every 20.
			beamFrameCount++;
			if (beamFrameCount%15 == 0)
				projectile.localScale = new Vector3(projectile.localScale.x * -1, projectile.localScale.y, projectile.localScale.z);
			if (beamFrameCount%20 == 0)
				projectile.FindChild("wyladowania").localScale = new Vector3(projectile.FindChild("wyladowania").localScale.x * -1, projectile.FindChild("wyladowania").localScale.y, projectile.FindChild("wyladowania").localScale.z);
		}
	}

	void OnBossSpawn() {

		// The beam and the marker must be found before the action loop starts, because
		// action_shoot and markShoot use them.
		projectile = transform.FindChild("Projectile");
		kulki = transform.FindChild("kulki");

		startPos = transform.localPosition;

		StartCoroutine(BossQueueWatchdog());

		takeDamage = true;
	}

	

	IEnumerator BossQueueWatchdog() {
		int watchdog = 0;
		while (true) {
			watchdog++;
			int rand = UnityEngine.Random.Range(0, BossActionList.Length);
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1)
				continue;
			
			lastAction = BossActionList[rand];
			watchdog = 0;
			
			Debug.Log("Boss doing " + BossActionList[rand]);
			yield return StartCoroutine(BossActionList[rand]);
			
			if (!gameObject) 
				yield break;
		}
	}

	IEnumerator action_moveToStartPos() {
		yield return StartCoroutine(action_moveTo(startPos));
		yield return new WaitForSeconds(0.3f);
	}

	IEnumerator play_sound() {
		if (CarrotPrefs.isSfx) {
			// Plays sound 13 or 14. With sound effects off it returns at once and the loop draws
			// again straight away.
			int id = UnityEngine.Random.Range (13, 15);
			CarrotSoundManager.Instance.playSFX (id);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// The default speed 0.5 gives 0.07 units per 0.02 s step. While firing, each step also waits
	/// for shoot, which takes at least 0.01 s, so movement slows.
	/// </summary>
	IEnumerator action_moveTo(Vector3 position, float speedMulti = 0.5f, bool delayAfterFinished = true) {
		
		while (true) {

			yield return new WaitForFixedUpdate();
			Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7.0f*Time.fixedDeltaTime*speedMulti);

			if (!GameControl.isGamePaused)
				transform.localPosition = newpos;

			if ((transform.localPosition - position).sqrMagnitude <= 0.00000001f)
				break;

			// Flips facingRight whenever the remaining offset points the other way, e.g. a target
			// on the left with facingRight true sets it to false.
			if ((transform.localPosition - position).x > 0.0f && facingRight || (transform.localPosition - position).x < 0.0f && !facingRight)
				facingRight = !facingRight;

			// moja zmiana
			if (shouldShoot)
				yield return StartCoroutine(shoot());
		}
		
		if (delayAfterFinished)
			yield return new WaitForSeconds(0.01f);
	}

	IEnumerator action_moveToRandPos() {
		// Like Boss_9, it moves to the far side of the origin, but it also picks a random height
		// within ±2 of startPos.
		Vector3 rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x < 0.0f? UnityEngine.Random.Range(0.5f, 1.0f) : UnityEngine.Random.Range(-1.0f, -0.5f)), UnityEngine.Random.Range(-2.0f, 2.0f), 0);
		
		yield return StartCoroutine(action_moveTo(rand));
	}

	IEnumerator action_after_delay(float delay, IEnumerator action) {
		yield return new WaitForSeconds(delay);
		yield return StartCoroutine(action);
	}
	//moje tutaj odpalanie strzałów
	IEnumerator action_shoot() {
		// On game over the action ends at once. Otherwise it blinks the marker and holds the beam
		// for 90 shoot calls, then clears the flag and hides the beam.
		if (!GameControl.isGameOver) {
			shouldShoot = true;

			yield return StartCoroutine(markShoot());
			projectile.gameObject.SetActive(true);

			for (int i = 0; i < 90; i++)
				yield return StartCoroutine(shoot());

			shouldShoot = false;//moja zmiana

			projectile.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// The beam stays on during the whole move, because action_moveTo calls shoot on each step.
	/// </summary>
	IEnumerator action_shootWithMove() {
		if (!GameControl.isGameOver) {
			shouldShoot = true;

			yield return StartCoroutine(markShoot());
			projectile.gameObject.SetActive(true);

			yield return StartCoroutine(action_moveToRandPos());
			shouldShoot = false;//moja zmiana
			projectile.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// The beam height runs from the top of the satellite's sprite to the bar's position plus its
	/// collider height. Dividing by the unscaled rect height gives the scale. The beam is centered
	/// midway between the two, e.g. satellite at y 4 and bar at -4 put it at 0.
	/// </summary>
	IEnumerator shoot () {
		if (shouldShoot) {

			GameObject endBar = GameControl.Instance.getEndgameBarInstance();
			float newH = (transform.position.y + gameObject.GetComponent<SpriteRenderer>().bounds.size.y / 2) - ((endBar.GetComponent<BoxCollider2D>()).transform.position.y + (endBar.GetComponent<BoxCollider2D>()).bounds.size.y);
			float scaleY = newH / projectile.GetComponent<RectTransform>().rect.height;
			projectile.localScale = new Vector3(projectile.localScale.x, scaleY, projectile.localScale.z);
			
			projectile.position = new Vector3(projectile.position.x, (transform.position.y + endBar.transform.position.y)/2, projectile.position.z);
			yield return new WaitForSeconds(0.01f);
		}
	}
	/// <summary>
	/// Five flashes over about one second, mirrored on each showing, and the marker ends hidden.
	/// </summary>
	IEnumerator markShoot() {
		kulki.gameObject.SetActive(true);
		for (int i = 0; i < 10; i++) {
			if (i%2 == 0) {
				kulki.gameObject.SetActive(true);
				kulki.localScale = new Vector3(kulki.localScale.x * -1, kulki.localScale.y * -1, kulki.localScale.z);
			}
			else kulki.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.1f);
		}
		kulki.gameObject.SetActive(false);
	}
}
