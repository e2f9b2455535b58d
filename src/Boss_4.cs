/*
 * Drives a boss that takes turns between a random sideways move and a shake-then-stomp at the
 * player's x, while a second coroutine fires pooled projectiles on a timer. OnBossSpawn starts
 * both coroutines and depends on Start having already found the head, wings and projectile marker.
 * The action coroutine runs each action named in BossActionList to completion before it picks the
 * next one. The shooting coroutine reads shouldShoot, shootROF and shootType on every tick, so an
 * action controls fire by setting those fields and later restoring them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// spawnProjectile and OnBossSpawn fetch this container with GetComponent to get their pool.
/// </summary>
[RequireComponent (typeof (ObjectPoolContainer))]
public class Boss_4 : Enemy_Base {

	private Vector3 startPos;
	/// <summary>
	/// This placeholder matches no action name, so the first pick is never rolled again.
	/// </summary>
	private string lastAction = "*no_action*";
	private bool facingRight = true;
	
	private bool shouldShoot = true;
	/// <summary>
	/// Seconds between shots. The value is read again after each wait, so a change takes effect
	/// from the next interval.
	/// </summary>
	private float shootROF = 0.5f;
	
	private bool trzepotFin = true;
	
	//Referencje
	private Transform projectilemarker;
	public Transform Glowa;
	public Transform Skrzydla;
	public Sprite Mine;
	
	//Boss actions
	static string[] BossActionList = new string[] {
		"action_moveToRandPos",
		"action_lookAndStomp"
	};
	
	private enum ShootMode {
		SHOOT_SINGLE,
		SHOOT_TRIPLE
	}
	/// <summary>
	/// Starts as SHOOT_SINGLE, the enum's zero value.
	/// </summary>
	private ShootMode shootType;
	
	void OnBossSpawn () {
		// wywoływane gdy boss się pojawia na ekranie
		
		startTweeningBodyParts ();
		
		// Set before the coroutines start, because StartCoroutine runs the first action at once
		// and every action places the boss relative to startPos.
		startPos = transform.localPosition;
		StartCoroutine (BossQueueWatchdog ());
		StartCoroutine (BossShootWatchdog ());
		GetComponent<ObjectPoolContainer>().pool.fillPool (5);
		
		takeDamage = true;
		
		trzepotFin = false;
	}
	
	protected override void Start () {
		base.Start ();
		projectilemarker = transform.FindChild ("ProjectileMarker");
		initBodyParts ();
	}
	
	void initBodyParts() {
		Glowa = transform.FindChild ("glowa");
		Skrzydla = transform.FindChild ("skrzydla");
	}
	
	void startTweeningBodyParts() {
		// Rocks the head to -65 degrees on z and back over 3 seconds each way, looping forever (-1
		// loops, yoyo).
		Glowa.DORotate (new Vector3 (Glowa.localRotation.x, Glowa.localRotation.y, -65), 3, RotateMode.Fast).SetLoops (-1, LoopType.Yoyo);
		// Shakes the wings with strength 60, 15 vibrations and randomness 20 over 3 seconds, with
		// no loop limit.
		Skrzydla.DOShakeRotation (3, 60, 15, 20).SetLoops (-1, LoopType.Incremental);
	}
	
	public override void KillTweens () {
		trzepotFin = true;
		// false stops each tween where it is instead of jumping it to its end value.
		Glowa.DOKill (false);
		Skrzydla.DOKill (false);
		transform.DOKill (false);
	}
	
	IEnumerator shootTween() {
		// A hop of 0.5 up over a quarter second, played as recoil for each shot.
		transform.DOJump (new Vector3(transform.position.x, transform.position.y + 0.5f), 1, 1, 0.25f);
		yield return new WaitForEndOfFrame ();
		// After a frame, a second tween pulls y down by 0.5 from the position at that moment.
		transform.DOMoveY (transform.position.y - 0.5f, 0.25f);
	} 
	
	IEnumerator trzepotanieSound() {
		trzepotFin = true;
		// Without sound effects, trzepotFin stays true, because only the sound branch sets it back
		// to false.
		if (CarrotPrefs.isSfx) {
			CarrotSoundManager.Instance.playSFX (21);
			yield return new WaitForSeconds (3);
			trzepotFin = false;
		}
	}
	
	IEnumerator BossShootWatchdog() {
		while (true) {
			// The wait comes first, so the first shot comes one interval after spawn. Ticks
			// skipped for pause or held fire still use up a full interval.
			yield return new WaitForSeconds(shootROF);
			// Unity's overloaded bool check ends the loop once the object has been destroyed.
			if (!gameObject) break;
			if (!shouldShoot) continue;
			if (GameControl.isGamePaused)
				continue;
			
			StartCoroutine (shootTween ());
			
			GameObject proj = spawnProjectile();
			// Only the centre shot's rotation is reset here. Its movement direction is whatever
			// its controller already holds.
			proj.transform.localEulerAngles = Vector3.zero;
			
			if (shootType == ShootMode.SHOOT_TRIPLE) {
				GameObject leftProj = spawnProjectile();
				GameObject rightProj = spawnProjectile();
				
				// Angles are measured counterclockwise from +x, so 245 and 295 degrees lie 25
				// degrees on either side of straight down (270). cos 245° ≈ -0.42 and sin 245° ≈
				// -0.91 give a unit vector pointing down and to the left.
				float leftangle = 245 * Mathf.Deg2Rad;
				leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos (leftangle), Mathf.Sin (leftangle)); 
				// The ±25 sprite tilt matches the shot's offset from vertical.
				leftProj.transform.localEulerAngles = new Vector3(0,0,-25);
				
				float rightangle = 295 * Mathf.Deg2Rad;
				rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos (rightangle), Mathf.Sin (rightangle)); 
				rightProj.transform.localEulerAngles = new Vector3(0,0,25);
				
			}
		}
	}
	
	GameObject spawnProjectile() {
		// The integer overload excludes 20 and gives 1 to 19, so about one shot in nineteen
		// becomes a mine.
		int rand = UnityEngine.Random.Range (1, 20);
		GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
		
		// Parented without keeping its world position, then placed at the marker in world space.
		proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
		
		proj.transform.position = projectilemarker.position;
		if( rand == 1){
				//Dodaj mine
			proj.tag = "MINE";
			proj.transform.FindChild("ProjectileSprite").GetComponent<SpriteRenderer>().sprite = Mine;
			proj.transform.FindChild("ProjectileSprite").GetComponent<SpriteRenderer>().sortingOrder = 1;
			Debug.Log("Klade MINE");
			if (CarrotPrefs.isSfx){
				CarrotSoundManager.Instance.playSFX (10);
			}
		}
		
		// Set up before activation, then told by message that it was fired.
		proj.SetActive (true);
		proj.SendMessage ("OnProjectileShot");
		return proj;
	}
	
	IEnumerator BossQueueWatchdog() {
		int watchdog = 0;
		while (true) {
			watchdog++;
			// The integer range excludes its maximum, so this gives an index into BossActionList.
			int rand = UnityEngine.Random.Range(0, BossActionList.Length);
			// A pick equal to the previous action is rolled again. The counter resets on each pick,
			// so a repeat is allowed only after 100 rerolls in a row.
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1) continue;
			
			lastAction = BossActionList[rand];
			watchdog = 0;
			
			Debug.Log ("Boss doing " + BossActionList[rand]);
			// Starting by name needs the string to match a method of this class. yield return
			// waits for that action to finish before the next pick.
			yield return StartCoroutine (BossActionList[rand]);
			
			if (!gameObject) break;
		}
	}
	
	IEnumerator action_moveToStartPos() {
		yield return StartCoroutine (action_moveTo (startPos));
		yield return new WaitForSeconds (0.1f);
	}
	
	//Boss action -- Move to position
	IEnumerator action_moveTo(Vector3 position, float speedMulti = 0.5f, bool delayAfterFinished = true) {
		
		// Loops once per fixed update until the boss reaches the target.
		while (true) {
			yield return new WaitForFixedUpdate ();
			
			// Each step covers 7 × fixedDeltaTime × speedMulti. With the default 0.5 and a 0.02 s
			// step, that is 0.07 units per step, or 3.5 units per second.
			Vector3 newpos = Vector3.MoveTowards (transform.localPosition, position, 7 * Time.fixedDeltaTime * speedMulti);
			
			// While the game is paused the step is dropped but the loop keeps waiting, so the move
			// carries on afterwards.
			if (! GameControl.isGamePaused)
				transform.localPosition = newpos;
			
			//Boss is already there
			if ((transform.localPosition - position).sqrMagnitude <= 0.00000001) {
				// A squared distance of 1e-8 means a distance of 0.0001. MoveTowards lands exactly
				// on the target on the final step.
				break;
			}
			
			//roatetaion
			if ((transform.localPosition - position).x > 0 && facingRight) {
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				facingRight = !facingRight;
			}else if((transform.localPosition - position).x < 0 && !facingRight){
				
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				facingRight = !facingRight;
			}
		}
		
		if (delayAfterFinished) yield return new WaitForSeconds (0.1f);
	}
	
	IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration) {
		// With resolution 100, iteration 25 gives 90 degrees, the top of the circle.
		float angle = (360.0f / resolution) * iteration * Mathf.Deg2Rad;
		Vector3 pos = center + new Vector3 ((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius), 0);
		
		// speed × 180 × Deg2Rad equals speed × π. At speed 15 that is about 47, so one 0.02 s step
		// covers about 6.6 units, more than the 0.13 units between neighbouring points on a
		// radius-2 circle.
		yield return StartCoroutine (action_moveTo (pos, speed * 180f * Mathf.Deg2Rad, false));
	}
	
	IEnumerator action_orbit(Vector3 pos, float radius, float speed) {
		int iteration = 0;
		// Runs iterations 0 through 100, which is 101 points, so the last point is at 360 degrees,
		// back at the start.
		while (iteration <= 100) {
			yield return StartCoroutine (action_circularMoveIterable(pos, radius, speed, 100, iteration));
			yield return new WaitForFixedUpdate();
			iteration ++;
		}
	}
	
	IEnumerator action_lookAndStomp() {
		if (CarrotPrefs.isSfx){
			CarrotSoundManager.Instance.playSFX (11);
		}
		transform.DOShakePosition (1, 1);
		yield return new WaitForFixedUpdate();
		yield return StartCoroutine (action_stompPlayer());
	}
	
	/// <summary>
	/// Moves the boss to angle 0 of a radius-2 circle around startPos, switches to triple shots
	/// every 0.7 s, orbits twice, then restores both settings.
	/// </summary>
	IEnumerator action_orbitAndShoot() {
		Vector3 pos = startPos;
		int salves = 0;
		float originalROF = shootROF;
		shootROF = 0.7f;
		yield return StartCoroutine (action_moveTo (pos + new Vector3 (2, 0, 0)));
		shootType = ShootMode.SHOOT_TRIPLE;
		while (salves < 2) {
			yield return StartCoroutine (action_orbit (pos, 2, 15));
			salves ++;
		}
		shootROF = originalROF;
		shootType = ShootMode.SHOOT_SINGLE;
	}
	
	IEnumerator action_moveToRandPos() {
		// Picks a point on the other side of local x 0. From x < 0 the offset is +0.5 to +1
		// levelWidth from startPos, otherwise -1 to -0.5. With levelWidth 6 and the boss on the
		// left, the target lies 3 to 6 units right of startPos.
		Vector3 rand = startPos + new Vector3 (GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x < 0 ? UnityEngine.Random.Range (0.5f, 1) : UnityEngine.Random.Range (-1f, -0.5f)), 0, 0);
		yield return StartCoroutine (action_moveTo (rand));
	}
	
	IEnumerator action_dashFromSide(bool fromRight) {
		// fromPos lies levelWidth + 2 units beyond startPos on the chosen side. toPos is its
		// mirror image across startPos, so the dash crosses the full width.
		Vector3 fromPos = startPos + new Vector3 ((fromRight ? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth + 2), 0, 0);
		Vector3 toPos = -(fromPos - startPos) + startPos;
		
		yield return StartCoroutine (action_moveToStartPos ());
		
		// Fire is held while getting into position. During the dash at speed 0.6 the boss fires
		// every 0.2 s, then the old rate comes back.
		shouldShoot = false;
		yield return StartCoroutine (action_moveTo (fromPos));
		
		float oldROF = shootROF;
		shootROF = 0.2f;
		shouldShoot = true;
		yield return StartCoroutine (action_moveTo (toPos, 0.6f));
		
		shootROF = oldROF;
	}
	
	IEnumerator action_dashFromRandomSide() {
		// The float range includes both ends, so each side is chosen about half the time.
		yield return StartCoroutine (action_dashFromSide (UnityEngine.Random.Range (0.0f, 1.0f) > 0.5f));
	}
	
	IEnumerator action_stompPlayer() {
		// The player's local x is added to startPos.x to give the stomp point.
		yield return StartCoroutine (action_stomp (GameControl.Instance.getPlayerInstance ().transform.localPosition.x));
	}
	
	IEnumerator action_rotateTo(float zang, float time) {
		float accum = 0f ;
		while (true) {
			yield return new WaitForFixedUpdate();
			accum += Time.fixedDeltaTime;
			
			// The angle goes linearly from 0 to zang, not from the current angle, and Clamp01
			// makes the last step exactly zang. A time of 0 makes the ratio infinite, which clamps
			// to 1, so the rotation finishes in one step.
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum/time) * zang);
			
			if (accum >= time) break;
		}
	}
	
	/// <summary>
	/// Takes an IEnumerator as a second argument, so it can't be started by name from
	/// BossActionList.
	/// </summary>
	IEnumerator action_after_delay (float delay, IEnumerator action) {
		yield return new WaitForSeconds (delay);
		yield return StartCoroutine (action);
	}
	
	IEnumerator action_stomp(float xpos) {
		Vector3 stompingPos = startPos + new Vector3 (xpos, 0, 0);
		yield return StartCoroutine (action_moveTo (stompingPos));
		
		if (CarrotPrefs.isSfx){
			CarrotSoundManager.Instance.playSFX (12);
		}
		
		//charge
		shouldShoot = false;
		
		//move up
		yield return StartCoroutine (action_moveTo (stompingPos + new Vector3 (0,1), 0.4f));
		// At this point the boss has risen 1 unit slowly with fire held. After a short pause it
		// drops to 8 units below the stomp point at speed 3, about 0.42 units per 0.02 s step.
		yield return new WaitForSeconds (0.1f);
		yield return StartCoroutine (action_moveTo (stompingPos + new Vector3 (0,-8), 3f));
		
		yield return new WaitForSeconds (0.5f);
		
		// Climbs back to the stomp point before fire resumes.
		yield return StartCoroutine (action_moveTo (stompingPos));
		
		yield return new WaitForSeconds (0.5f);
		
		shouldShoot = true;
	}
}
