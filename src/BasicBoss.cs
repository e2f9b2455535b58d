/*
 * Drives a boss enemy with two coroutine loops that start together in OnBossSpawn: one picks
 * movement actions by name and runs them one after another, the other fires pooled projectiles on
 * a timer. Actions change the shared fields shootROF, shootType and shouldShoot to alter how the
 * shooting loop fires while they run, and restore or reset them when they finish. Movement goes
 * through action_moveTo, which steps the local position each physics step and mirrors the sprite
 * when the boss changes direction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every projectile, mines included, is taken from the pool on this component.
/// </summary>
[RequireComponent(typeof(ObjectPoolContainer))]
public class BasicBoss : Enemy_Base {
	/// <summary>
	/// Local position saved in OnBossSpawn; the actions measure their targets from it.
	/// </summary>
	Vector3 startPos;
	/// <summary>
	/// The initial value matches no action, so the first pick is never re-rolled.
	/// </summary>
	private string lastAction = "*no_action*";

	private bool facingRight = true;
	/// <summary>
	/// While false, the shooting loop skips both firing and its tilt animation but keeps ticking.
	/// </summary>
	private bool shouldShoot = true;
	/// <summary>
	/// Actions overwrite this value; the shooting loop reads it again on every pass, so a change
	/// applies from the next wait.
	/// </summary>
	private float shootROF = .5f;
	private Transform projectilemarker;

	public Sprite Mine;

	GameObject gameBar;

	enum ShootMode {
		SHOOT_SINGLE = 0,
		SHOOT_TRIPLE = 1
	}

	private ShootMode shootType = ShootMode.SHOOT_SINGLE;
	private static string[] BossActionList = new string[]{
		"action_moveToRandPos"
	};

	/// <summary>
	/// Received through SendMessage once the boss is placed and vulnerable. startPos must be taken
	/// here, before any action runs, because every target is an offset from it.
	/// </summary>
	void OnBossSpawn() {
		startPos = transform.localPosition;
		
		StartCoroutine(BossQueueWatchdog());
		StartCoroutine(BossShootWatchdog());
		GetComponent<ObjectPoolContainer>().pool.fillPool(5);
        takeDamage = true;
	}

	protected override void Start() {
		base.Start();

		this.gems = 1000;
		// Both lookups run once; the marker sets where projectiles appear, and the bar's collider
		// width bounds action_fastBombardment.
		this.projectilemarker = transform.FindChild("ProjectileMarker");
		this.gameBar = GameObject.FindWithTag("PROJECTILE_BAR");
	}

	IEnumerator BossShootWatchdog () {
		while (true) {
			yield return new WaitForSeconds(shootROF);
			// A destroyed Unity object compares as false, which ends the loop.
			if (!gameObject)
				break;
			if (!shouldShoot)
				continue;
			if (GameControl.isGamePaused)
				continue;
			

			GameObject proj = spawnProjectile();

			proj.transform.localEulerAngles = Vector3.zero;

			if (shootType == ShootMode.SHOOT_TRIPLE) {
				GameObject leftProj = spawnProjectile();
				GameObject rightProj = spawnProjectile();

				// The side shots get fixed directions and are tilted 25 degrees either way; they
				// are added only in triple mode.
				leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(4.276057f), Mathf.Sin(4.276057f));
				leftProj.transform.localEulerAngles = new Vector3(0, 0, -25);

				rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(5.148721f), Mathf.Sin(5.148721f));
				rightProj.transform.localEulerAngles = new Vector3(0, 0, +25);
			}


			// Each pass lasts longer than shootROF: with 0.5 it is 0.5 s of waiting, then about
			// 0.167 s of delay, then a 0.25 s tilt to 120 degrees, about 0.92 s in all.
			yield return StartCoroutine(action_after_delay(shootROF/3f, action_rotateTo(120f, shootROF/2)));
		}
	}

	/// <summary>
	/// Parents the object without keeping its world pose, then places it at the marker with the
	/// boss's rotation, and only then activates it and sends OnProjectileShot, so the handler sees
	/// the final pose.
	/// </summary>
	GameObject spawnProjectile() {
        GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
        proj.transform.SetParent (GameControl.Instance.GameWorld_Projectiles.transform, false);
        proj.transform.position = projectilemarker.position;
        proj.transform.rotation = transform.rotation;
        proj.SetActive(true);
        proj.SendMessage("OnProjectileShot");
		
        return proj;
	}

	IEnumerator BossQueueWatchdog() {
		int watchdog = 0;
		while (true) {
			watchdog++;
			// The integer range excludes its maximum, so this gives a valid index in 0 to Length-1;
			// with one action it is always 0.
			int rand = Random.Range(0, BossActionList.Length);
			// Re-rolls to avoid repeating the last action, giving up after 100 tries in a row; a
			// single-action list never re-rolls.
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1) {
				continue;
			}
			lastAction = BossActionList[rand];
			watchdog = 0;

			Debug.Log("Boss doing "+BossActionList[rand]);

			// The next action is chosen only after this one completes.
			yield return StartCoroutine(BossActionList[rand]);

			if (!gameObject) break;
		}
	}

	void LookAt2D(Transform who, Transform target) {
		Vector3 diff = target.position - projectilemarker.position;
		// Gives the angle of the line from the projectile marker to the target, used as a Z
		// rotation.
		float rot = Mathf.Atan2(diff.y, diff.x) * 57.29578f;
		who.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);
	}

	IEnumerator action_moveToStartPos() {
		yield return StartCoroutine(action_moveTo(startPos, 1f));
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// MoveTowards caps each step at 7 × fixedDeltaTime × speedMulti; with a 0.02 s step and
	/// multiplier 1, that is 0.14 units per physics step.
	/// </summary>
	IEnumerator action_moveTo(Vector3 position, float speedMulti = 1, bool delayAfterFinished = true) {
		while(true) {
			yield return new WaitForFixedUpdate();

			Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7*Time.fixedDeltaTime * speedMulti);
			// While paused, the position is held but the loop keeps waiting, so the move resumes
			// where it stopped.
			if (!GameControl.isGamePaused)
            	transform.localPosition = newpos;

			// Quit when achieved position?
			if ((transform.localPosition - position).sqrMagnitude <= 0.00000001f) {
				break;
			}

			// The test runs only after the arrival check, so the boss is never flipped on the
			// final step; x > 0 means the target lies to the left.
			if ((((transform.localPosition - position).x > 0) & facingRight) || (((transform.localPosition - position).x < 0) & (!facingRight))) {
				transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				facingRight = !facingRight;
			}
		}

		if (delayAfterFinished) {
			yield return new WaitForSeconds(0.01f);
		}
	}

	IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration) {
		// Degrees per point times the index: with resolution 100 and iteration 25 the angle is 90
		// degrees, so the target is center + (0, radius).
		float angle = ((360f / resolution) * iteration) * Mathf.Deg2Rad;
		Vector3 pos = center + new Vector3((float)System.Math.Cos(angle) * radius, (float)System.Math.Sin(angle) * radius, 0);

		// Speed 15 gives a multiplier of about 47, roughly 6.6 units per 0.02 s step, and there is
		// no pause between points.
		yield return StartCoroutine(action_moveTo(pos, speed * 180 * Mathf.Deg2Rad, false));
	}

	IEnumerator action_orbit(Vector3 pos, float radius, float speed) {
		int iteration = 0;

		// Runs 101 moves with iteration 0 to 100; the last point, at 360 degrees, matches the
		// first and closes the circle.
		for(int i=0;i<=100;i++) {
			yield return StartCoroutine(action_circularMoveIterable(pos, radius, speed, 100, iteration));
			yield return new WaitForFixedUpdate();
			iteration++;
		}
	}

	IEnumerator action_orbitAndShoot() {
		Vector3 pos = startPos; //position to orbit around
		int salves = 0;

		float originalROF = shootROF;
		shootROF = 0.7f;

		// Moves first to the circle's zero-angle point, 2 units right of startPos, so the orbit
		// starts without a jump.
		yield return StartCoroutine(action_moveTo(pos + new Vector3(2, 0, 0)));
		this.shootType = ShootMode.SHOOT_TRIPLE;

		while (salves < 2) {
			yield return StartCoroutine(action_orbit(pos, 2, 15));
			salves++;
		}

		this.shootROF = originalROF;
		this.shootType = ShootMode.SHOOT_SINGLE;
	}

	IEnumerator action_moveToRandPos() {
		// The X offset always points toward the other side: at x = -1 with levelWidth 4, the boss
		// moves 2 to 4 units to the right of startPos.
		Vector3 rand = startPos + 
			new Vector3(
			            GameControl.Instance.currentLevelDescriptor.levelWidth * ((transform.localPosition.x < 0) ? Random.Range(0.5f, 1f) : Random.Range(-1f, -0.5f)),
						Random.Range(-2f,2f),
						0
			);
		yield return StartCoroutine(action_moveTo(rand));
	}

	IEnumerator action_dashFromSide(bool fromRight) {
		Vector3 start = startPos + new Vector3(((fromRight) ? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth + 2), 0, 0);
		// Mirrors start through startPos, so the dash crosses the whole level.
		Vector3 end = -(start - startPos) + startPos; //flip through axis

		yield return StartCoroutine(action_moveToStartPos());
		// No shots while moving to the far side; fire is fast (0.2 s) only during the slower
		// crossing.
		this.shouldShoot = false;
		yield return StartCoroutine(action_moveTo(start));
		float oldROF = shootROF;
		this.shootROF = 0.2f;
		this.shouldShoot = true;
		yield return StartCoroutine(action_moveTo(end, 0.6f));
		this.shootROF = oldROF;
	}

	IEnumerator action_dashFromRandomSide() {
		yield return StartCoroutine(action_dashFromSide((Random.Range(0f,1f) > 0.5f) ? true : false));
	}

	IEnumerator action_stompPlayer() {
		yield return StartCoroutine(action_stomp(GameControl.Instance.getPlayerInstance().transform.localPosition.x));
	}

	/// <summary>
	/// Sets Z to elapsed/time × zang from zero, not from the current angle: with time 0.25 and 0.02
	/// s steps, Z is 0.4 × zang after 5 steps and reaches zang after about 13.
	/// </summary>
	IEnumerator action_rotateTo(float zang, float time) {
		float accum = 0f;

		while (true) {
			yield return new WaitForFixedUpdate();
			accum += Time.fixedDeltaTime;

			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum / time) * zang);

			if (accum >= time) {
				break;
			}
		}
	}

	IEnumerator action_after_delay(float delay, IEnumerator action) {
		yield return new WaitForSeconds(delay);
		yield return StartCoroutine(action);
	}

	/// <summary>
	/// xpos is added to startPos.x, then the boss rises 1 unit slowly, drops 8 units fast and
	/// returns, with shooting off for the whole stomp.
	/// </summary>
	IEnumerator action_stomp(float xpos) {
		Vector3 stompingPos = startPos + new Vector3(xpos, 0, 0);
		yield return StartCoroutine(action_moveTo(stompingPos));


		this.shouldShoot = false;
		yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0, 1, 0), 0.4f));

		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0, -8, 0), 3f));
		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(action_moveTo(stompingPos));

		yield return new WaitForSeconds(0.5f);
		this.shouldShoot = true;
	}

	//shoot parameters
	IEnumerator action_shootInPlayer(float projectileSpeed = 12) {
		GameObject projectile = spawnProjectile();
		projectile.GetComponent<SimpleProjectileController>().movementSpeed = projectileSpeed;
		LookAt2D(projectile.transform, GameControl.Instance.getPlayerInstance().transform);
		
		// The direction vector is rebuilt from the Z angle set by LookAt2D.
		projectile.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(projectile.transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(projectile.transform.rotation.eulerAngles.z * Mathf.Deg2Rad));

		yield return new WaitForSeconds(shootROF);
	}

	IEnumerator action_fastBombardment() {
		// Picks a point across the bar's collider width and sweeps there at startPos.y with fast
		// fire, then sets the rate to 0.5.
		float barlength = gameBar.GetComponent<BoxCollider2D>().size.x;
		float offsetX = Random.Range(-barlength/2, barlength/2);
		
		shootROF = 0.2f;
		yield return StartCoroutine(action_moveTo(new Vector3(offsetX+gameBar.transform.position.x, startPos.y), 0.8f));
		shootROF = 0.5f;
	}

	IEnumerator action_layMine() {
		// The integer range excludes 20, so the values are 1 to 19 and a mine is laid on 1 in 19
		// runs; only then does it wait.
		int val = Random.Range(1, 20);
		if (val == 1) {
			if (Mine) {
				GameObject mine = spawnProjectile();
				mine.transform.localEulerAngles = Vector3.zero;
				mine.tag = "MINE";
				mine.transform.FindChild("ProjectileSprite").GetComponent<SpriteRenderer>().sprite = Mine;
				Debug.Log("Klade MINE");
			}
			yield return new WaitForSeconds(shootROF);
		}
	}
}
