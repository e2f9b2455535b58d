/*
 * A boss enemy that runs two coroutines from OnBossSpawn. One loop picks a named action coroutine
 * at random and runs it to the end. The other fires pooled projectiles every shootROF seconds.
 * Actions steer the firing loop through the shared fields shouldShoot, shootROF and shootType,
 * which they change and later restore. Movement goes through action_moveTo, which steps toward a
 * target on each physics tick and holds still while the game is paused. OnBossSpawn must run
 * before any action, because it sets bossAnim, startPos and the pool that every action and shot
 * rely on.
 */
using System.Collections;
using UnityEngine;
using System;

[RequireComponent(typeof(ObjectPoolContainer))]
public class Boss_9 : Enemy_Base {

	/// <summary>
	/// Names of action coroutines that BossQueueWatchdog starts by string, so each entry must match
	/// a method name in this class exactly. Listing a name twice would raise its chance of being
	/// drawn.
	/// </summary>
	static string [] BossActionList = 
	{
		"action_moveToRandPos",
		"action_attack"
	};

	/// <summary>
	/// A value that matches no listed action, so the first draw is never rerolled.
	/// </summary>
	string lastAction = "*no_action*";
	bool facingRight = true;

	Vector3 startPos;
	bool shouldShoot = true;
	/// <summary>
	/// Seconds between shots in BossShootWatchdog. Actions lower it for a while and put the old
	/// value back, e.g. 2.5 drops to 0.7 in action_orbitAndShoot.
	/// </summary>
	float shootROF = 2.5f;

	/// <summary>
	/// True only while action_shootLaser holds the beam on. Update flickers the beam only then, and
	/// shootRay resizes it only then.
	/// </summary>
	bool laserShoot;
	int beamFrameCount;

	Transform DzialoGlowne;//pozycja konca lasera
	Transform projectilemarker;
	Transform kulki;
	Transform projectile;
	GameObject gameBar;

	SmoothMoves.BoneAnimation bossAnim;

	//moje
	enum ShootMode {
		SHOOT_SINGLE,
		SHOOT_TRIPLE
	}
	/// <summary>
	/// Read on every shot. Only action_orbitAndShoot switches it to triple and back to single.
	/// </summary>
	ShootMode shootType = ShootMode.SHOOT_SINGLE;

	/// <summary>
	/// startPos becomes the anchor for almost every movement target. The pool is filled with 5
	/// objects before the firing loop first requests from it, and damage handling in the base class
	/// is turned on here.
	/// </summary>
	void OnBossSpawn() {
		bossAnim = GetComponentInChildren<SmoothMoves.BoneAnimation>();
		startPos = transform.localPosition;
		takeDamage = true;
		GetComponent<ObjectPoolContainer>().pool.fillPool(5);

		StartCoroutine(BossQueueWatchdog());
		StartCoroutine(BossShootWatchdog());
	}

	protected override void Start() {
		// The base Start runs first and pushes the starting HP to the boss bar; the child lookups
		// below give null if a child is missing.
		base.Start();
		projectilemarker = transform.FindChild("ProjectileMarker");
		DzialoGlowne = transform.FindChild("DzialoGlowne");
		gameBar = GameObject.FindWithTag("PROJECTILE_BAR");
	}

	/// <summary>
	/// Counts frames only while the laser is on. The beam flips horizontally every 15 frames and
	/// the discharge child flips vertically every 20, so at frame 60 both flip together.
	/// </summary>
	void Update() {
		if (laserShoot) {
			beamFrameCount++;
			if (beamFrameCount%15 == 0)
				projectile.localScale = new Vector3(projectile.localScale.x * -1, projectile.localScale.y, projectile.localScale.z);
			if (beamFrameCount%20 == 0)
				projectile.FindChild("wyladowania").localScale = new Vector3(projectile.FindChild("wyladowania").localScale.x, projectile.FindChild("wyladowania").localScale.y * -1, projectile.FindChild("wyladowania").localScale.z);
		}
	}


	/// <summary>
	/// Blinks the marker first, then keeps the beam shown for 90 calls to shootRay. Each call waits
	/// about 0.01 s, so the beam lasts at least 90 frames.
	/// </summary>
	IEnumerator action_shootLaser() {
		yield return StartCoroutine(markShoot());
		laserShoot = true;
		projectile.gameObject.SetActive(true);

		for (int i = 0; i < 90; i++)
			yield return StartCoroutine (shootRay());//shoot ray to zamiast shoot

		laserShoot = false;
		projectile.gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Ten steps of 0.1 s: on even steps the marker shows and mirrors on both axes, on odd steps it
	/// hides. That gives five flashes over about one second, and the marker ends hidden.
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

	/// <summary>
	/// Stretches the beam to span from the main gun down to the game bar. The vertical distance
	/// divided by the unscaled rect height gives the Y scale, e.g. 6 units over a 2-unit rect gives
	/// 3.
	/// </summary>
	IEnumerator shootRay() {
		if (laserShoot) {

			float newH = DzialoGlowne.position.y - gameBar.transform.position.y;//laser od DzialoGlowne do gameBar

			float scaleY = newH / projectile.GetComponent<RectTransform>().rect.height;//rozmiar sprite bez skali
			// Subtracting this moves the beam up by the scale increase, e.g. old scale 1 and new
			// scale 3 give -2, so y rises by 2. The two-argument Vector3 also sets local z to 0.
			float moveup = projectile.localScale.y - scaleY;//liczenie o ile trzeba podniesc punkt origin obiektu po jego skalowaniu

			projectile.localScale = new Vector3(projectile.localScale.x, scaleY, projectile.localScale.z);//skala obraka lasera
			projectile.localPosition = new Vector3(projectile.localPosition.x, projectile.localPosition.y - moveup);//umiejscowienie naprawiajace miejsce startowe lasera i jego zagalesienie do gamebar
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Lives as long as the boss. shootROF is read at each wait, so a change made by an action
	/// takes effect only after the wait already running. A tick skipped by shouldShoot or pause is
	/// not made up.
	/// </summary>
	IEnumerator BossShootWatchdog() {
		while (true) {
			yield return new WaitForSeconds(shootROF);

			// Stops the loop once the object has been destroyed.
			if (!gameObject)
				yield break;

			if (!shouldShoot)
				continue;
			if (GameControl.isGamePaused)
				continue;
				

			var proj = spawnProjectile();

			// The centre shot always goes straight down at speed 1.8, in single and triple mode
			// alike.
			proj.GetComponent<SimpleProjectileController>().movementDirection = Vector2.down;
			proj.GetComponent<SimpleProjectileController>().movementSpeed = 1.8f;
			proj.transform.localEulerAngles = Vector3.up;

			//moje
			if (shootType == ShootMode.SHOOT_TRIPLE) {
				// In triple mode two more shots fly 25 degrees either side of straight down (270
				// degrees), and the ±25 sprite rotation matches these directions.
				var leftProj = spawnProjectile();
				var rightProj = spawnProjectile();

				leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(4.276057f), Mathf.Sin(4.276057f)); //lewo 245'
				leftProj.transform.localEulerAngles = new Vector3(0f, 0f, -25);

				rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(5.148721f), Mathf.Sin(5.148721f)); //prawo 295' (5.148721)
				rightProj.transform.localEulerAngles = new Vector3(0f, 0f, 25);
			}

		}
	}

	/// <summary>
	/// Takes an object from the pool and reparents it under the projectile container, keeping its
	/// local transform. It then places it 1.2 units right or left of the boss, since the integer
	/// Range gives only 0 or 1. Each of the three triple shots gets its own random side.
	/// </summary>
	GameObject spawnProjectile() {
		var proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
		proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
		proj.transform.position = transform.localPosition + Vector3.right * 1.2f * (UnityEngine.Random.Range(0, 2) == 0? 1f : -1f);
		proj.tag = "MINE";
		proj.transform.FindChild("ProjectileSprite").GetComponent<SpriteRenderer>().sortingOrder = 1;
		proj.SetActive(true);
		proj.SendMessage("OnProjectileShot");
		return proj;
	}

	/// <summary>
	/// Runs one action at a time and waits for it to end before drawing again, so actions never
	/// fight over movement. With the two entries listed, it almost always alternates between them.
	/// </summary>
	IEnumerator BossQueueWatchdog() {
		int watchdog = 0;
		while (true) {
			watchdog++;
			// The integer range excludes its maximum, so each index has an equal share and Length is
			// never drawn.
			int rand = UnityEngine.Random.Range(0, BossActionList.Length);
			// Rerolls to avoid repeating the previous action, up to 100 draws in a row; after that
			// a repeat is allowed.
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1)
				continue;
			// Resets the reroll budget once an action is accepted.
			lastAction = BossActionList[rand];
			watchdog = 0;

			Debug.Log("Boss doing " + BossActionList[rand]);
			yield return StartCoroutine(BossActionList[rand]);

			if (!gameObject) 
				yield break;
		}
	}


	#region BOSS ACTIONS

	IEnumerator action_moveToStartPos() {
		yield return StartCoroutine(action_moveTo(startPos));
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Moves at most 7 × fixedDeltaTime × speedMulti per physics step, e.g. the default 0.2 with a
	/// 0.02 s step gives 0.028 units per step, or 1.4 units/s. MoveTowards lands exactly on the
	/// target, so the distance check passes on the arriving step. While paused the boss does not
	/// move and the loop just keeps waiting.
	/// </summary>
	IEnumerator action_moveTo(Vector3 position, float speedMulti = 0.2f, bool delayAfterFinished = true) {
		while (true) {
			yield return new WaitForFixedUpdate();
			Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7.0f*Time.fixedDeltaTime*speedMulti);
			if (!GameControl.isGamePaused)
				transform.localPosition = newpos;
			if ((transform.localPosition - position).sqrMagnitude <= 0.00000001f)
				break;
		}
		if (delayAfterFinished)
			yield return new WaitForSeconds(0.1f);
	}

	IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration) {
		// The point sits at 360/resolution × iteration degrees, e.g. resolution 100 and iteration
		// 25 give 90°, straight above the center.
		float angle = 360f / resolution * iteration * Mathf.Deg2Rad;
		Vector3 pos = center + new Vector3((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius, 0f);
		// The speed multiplier is speed × π, so 15 gives about 47.1, or roughly 6.6 units per 0.02
		// s step.
		yield return StartCoroutine(action_moveTo(pos, speed * 180f * Mathf.Deg2Rad, false));
	}

	/// <summary>
	/// Visits 101 points from i = 0 to 100, so the last point repeats the first and closes the
	/// circle. There is an extra physics-step pause between points.
	/// </summary>
	IEnumerator action_orbit(Vector3 pos, float radius, float speed) {
		for (int i = 0; i <= 100; i++) {
			yield return StartCoroutine(action_circularMoveIterable(pos, radius, speed, 100, i));
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Moves first to startPos + (2,0,0), the angle-0 point of the radius-2 circle, then flies two
	/// triple-shot laps at 0.7 s per shot and restores the old rate and single mode.
	/// </summary>
	IEnumerator action_orbitAndShoot() {
		Vector3 pos = startPos;
		int salves = 0;
		float originalROF = shootROF;
		shootROF = 0.7f;


		yield return StartCoroutine(action_moveTo(pos + new Vector3(2, 0, 0)));
		shootType = ShootMode.SHOOT_TRIPLE;

		while (salves < 2) {
			yield return StartCoroutine(action_orbit(pos, 2, 15));
			salves++;
		}

		
		shootROF = originalROF;
		shootType = ShootMode.SHOOT_SINGLE;
	}

	IEnumerator action_moveToRandPos() {
		bossAnim.CrossFade("Stand");
		// Picks a target on the other side of the local origin, at half to all of levelWidth. For
		// example, with width 4 and x = -1 the offset falls in [2,4]. Height stays at startPos.
		Vector3 rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x < 0.0f? UnityEngine.Random.Range(0.5f, 1.0f) : UnityEngine.Random.Range(-1.0f, -0.5f)), 0, 0);
		yield return StartCoroutine(action_moveTo(rand));
	}

	IEnumerator action_dashFromSide(bool fromRight) {
		// The far point lies levelWidth + 2 beyond startPos on the chosen side, and reflected
		// mirrors it across startPos.
		Vector3 offscreenPos = startPos + new Vector3((fromRight? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth + 2.0f), 0, 0);
		Vector3 reflected = -(offscreenPos - startPos) + startPos;

		// Returns to start, slides out with firing off, then sweeps across to the mirrored side at
		// speed 0.6, firing every 0.2 s once the pending wait ends.
		yield return StartCoroutine(action_moveToStartPos());

		shouldShoot = false;

		yield return StartCoroutine(action_moveTo(offscreenPos));

		float oldROF = shootROF;
		shootROF = 0.2f;

		shouldShoot = true;
		yield return StartCoroutine(action_moveTo(reflected, 0.6f));

		shootROF = oldROF;
	}

	IEnumerator action_dashFromRandomSide() {
		// A float roll from 0 to 1, so each side is picked about half the time.
		yield return StartCoroutine(action_dashFromSide(UnityEngine.Random.Range(0, 1.0f) > 0.5f));
	}


	IEnumerator action_stompPlayer() {
		// The player's x is used as an offset from startPos, not as an absolute position.
		yield return StartCoroutine(action_stomp(GameControl.Instance.getPlayerInstance().transform.localPosition.x));
	}

	/// <summary>
	/// Sets the z angle to a growing fraction of zang. It always starts from 0, not from the
	/// current angle, and Clamp01 makes the final step land exactly on zang.
	/// </summary>
	IEnumerator action_rotateTo(float zang, float time) {
		float accum = 0.0f;
		while (true) {
			yield return new WaitForFixedUpdate();

			accum += Time.fixedDeltaTime;
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum/time) * zang);

			if (accum >= time)
				break;
		}
	}

	/// <summary>
	/// Waits for the delay, then runs the given coroutine to the end.
	/// </summary>
	IEnumerator action_after_delay(float delay, IEnumerator action) {
		yield return new WaitForSeconds(delay);
		yield return StartCoroutine(action);
	}

	/// <summary>
	/// Hovers above the target x, rises 1 unit, drops 8 units at speed 3, pauses, climbs back, and
	/// resumes firing 0.5 s later.
	/// </summary>
	IEnumerator action_stomp(float xpos) {//moja zmiana
		Vector3 stompingPos = startPos + new Vector3(xpos, 0, 0);

		yield return StartCoroutine(action_moveTo(stompingPos, 0.2f, true));


		shouldShoot = false;

		yield return StartCoroutine(action_moveTo(stompingPos + Vector3.up * 1.0f, 0.4f));
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(action_moveTo(stompingPos + Vector3.up * -8.0f, 3.0f));
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(action_moveTo(stompingPos));

		yield return new WaitForSeconds(0.5f);
		shouldShoot = true;
	}

	/// <summary>
	/// Firing is off for the whole attack. A roll of 1 or 2 (two chances in three) tries a side
	/// swoop; a roll of 0 centers first. A swoop happens only when |x| &gt; 0.5, otherwise the
	/// target stays 4 units straight down.
	/// </summary>
	IEnumerator action_attack() {
		shouldShoot = false;
		Vector3 defPos = transform.localPosition;//chyba do exclude
		Vector3 pos = defPos + Vector3.down*4f;
		int rand = UnityEngine.Random.Range(0, 3);
		if (rand != 0) {
			if (defPos.x > 0.5f)
			{
				if (CarrotPrefs.isSfx) {
					// The integer Range gives sound 7 or 8.
					int i = UnityEngine.Random.Range(7, 9);
					CarrotSoundManager.Instance.playSFX (i);
				}
				bossAnim.CrossFade("AtackL");
	
				// From the right half the boss swoops to a point half to all of levelWidth left of
				// start and 4 units lower; the left branch mirrors this.
				pos = startPos + new Vector3 (GameControl.Instance.currentLevelDescriptor.levelWidth * UnityEngine.Random.Range (-1.0f, -0.5f), -4f, 0);
			}
			else if (defPos.x < -0.5f) {
				if (CarrotPrefs.isSfx) {
					int i = UnityEngine.Random.Range(7, 9);
					CarrotSoundManager.Instance.playSFX (i);
				}
				bossAnim.CrossFade("AtackP");

				pos = startPos + new Vector3 (GameControl.Instance.currentLevelDescriptor.levelWidth * UnityEngine.Random.Range (0.5f, 1.0f), -4f, 0);
			}
		}
		else {
			pos = startPos + new Vector3(UnityEngine.Random.Range (-0.3f, 0.3f), 0f, 0f);
			yield return StartCoroutine(action_moveTo(pos, 0.2f, true));
			// Takes the centered position as the return point, so the boss comes back there rather
			// than to where the attack began.
			defPos = transform.localPosition;

			if (CarrotPrefs.isSfx) {
				int i = UnityEngine.Random.Range(7, 9);
				CarrotSoundManager.Instance.playSFX (i);
			}
			bossAnim.CrossFade ("AtackCenter");
			pos = defPos + Vector3.down*4f;
		}
		// There is no pause between the dive and the climb back; only the return ends with the 0.1
		// s delay.
		yield return StartCoroutine(action_moveTo(pos, 0.7f, false));
		yield return StartCoroutine(action_moveTo(defPos, 0.5f, true));
		shouldShoot = true;

	}

	#endregion BOSS ACTIONS
}
