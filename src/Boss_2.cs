/*
 * Drives a boss enemy with two coroutines started on spawn: one picks named actions at random from
 * a static list and runs each to completion, and the other fires pooled projectiles on a timer.
 * The actions talk to the shooter only through shared fields: shootROF, shouldShoot, shootType and
 * slowMotion. An action sets these fields, and the shooter reads them on every round. Most
 * movement goes through action_moveTo, which steps toward a target on each fixed update, rerolls
 * the shot pattern and flips the sprite. spawnProjectile relies on the marker that Start looks up.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ObjectPoolContainer))]
public class Boss_2 : Enemy_Base {
  Transform projectilemarker; // The empty object that marks where a projectile should spawn from

  /// <summary>
  /// Local position recorded on spawn; the random move, stomp, dash, orbit and return actions all
  /// place their targets relative to it.
  /// </summary>
  Vector3 startPos;
  /// <summary>
  /// While true, spawnProjectile gives new shots speed 6 instead of 10.
  /// </summary>
  bool slowMotion = false;

  /// <summary>
  /// Placeholder that matches no list entry, so the first pick is never rerolled.
  /// </summary>
  string lastAction = "*no_action*";
  bool facingRight = true;
  bool shouldShoot = true;
  /// <summary>
  /// Round counter shared by action_slowMotionFight and action_moveToStartPos; each resets it to 0
  /// when it finishes.
  /// </summary>
  int timeCounter = 0;

  float shootROF = 0.8f; // Time in seconds between projectile spawns
  AudioSource[] sources;
  /// <summary>
  /// action_moveTo redraws this on every step, so the shooter fires whatever pattern the latest
  /// step picked.
  /// </summary>
  ShootMode shootType = ShootMode.SHOOT_TRIPLE;

  private enum ShootMode { SHOOT_SINGLE, SHOOT_TRIPLE };
  /// <summary>
  /// Records the anchor position, starts the action and shooting loops, and prefills the pool with
  /// 5 projectiles.
  /// </summary>
  private void OnBossSpawn() {
    startPos = this.transform.localPosition;
    // Begins boss action patrol
    StartCoroutine(BossQueueWatchdog());
    // Begins boss projectile shooting
    StartCoroutine(BossShootWatchdog());
    // Prefills boss projectile pool
    gameObject.GetComponent<ObjectPoolContainer>().pool.fillPool(5);

    takeDamage = true; // Lets the boss take damage/be deleted
  }

  // Start is called just before any of the Update methods is called for the first time
  protected override void Start () {
    base.Start ();

    // finds the projectileMarker, makes it parental to a specific boss
    projectilemarker = this.transform.FindChild ("ProjectileMarker");

    // Shifts the boss up 2 units from its placed position.
    this.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + 2f);

    // Update and action_slowMotionFight use index 0, so at least one AudioSource is expected on
    // this object.
    sources = GetComponents<AudioSource> ();

  }

  // Handles bosses shooting and calling spawnProjectile
  IEnumerator BossShootWatchdog() {
    while (true) {
      // shootROF is read again before every wait, so a rate set by an action applies from the next
      // shot on.
      yield return new WaitForSeconds(shootROF);
      // Unity's overloaded bool is false once the object is destroyed, which ends the loop.
      if (!this.gameObject) break;
      if (!shouldShoot)
        continue;
	    if (GameControl.isGamePaused)
	      continue; // if we are paused, halt
      var proj = spawnProjectile();
      // The side shots set their own tilt below, so the center shot's rotation is set to zero
      // explicitly.
      proj.transform.localEulerAngles = Vector3.zero;
      if (shootType == ShootMode.SHOOT_TRIPLE) {
        var leftProj = spawnProjectile();
        var rightProj = spawnProjectile();
        // 225° gives a direction of about (-0.707, -0.707), down-left, and 315° gives about
        // (0.707, -0.707), down-right. Each side sprite is tilted 25° toward its side.
        leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(Mathf.PI *(225.0f / 180.0f)), Mathf.Sin(Mathf.PI *(225.0f / 180.0f)));
        leftProj.transform.localEulerAngles = new Vector3 (0, 0, -25.0f);
        rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(Mathf.PI *(315.0f / 180.0f)), Mathf.Sin(Mathf.PI *(315.0f / 180.0f)));
        rightProj.transform.localEulerAngles = new Vector3 (0, 0, 25.0f);
      }
    }
  }

  GameObject spawnProjectile() {

    if (CarrotPrefs.isSfx) {
     CarrotSoundManager.Instance.playSFX(SoundList.tank_shoot);
    }

    GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
    // The parent is set first, without keeping world position, and the world position is assigned
    // after it. Done in the other order, the marker position would be reinterpreted as local.
    proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
    proj.transform.position = projectilemarker.position;
    proj.SetActive(true);
    if (slowMotion) {
      proj.GetComponent<SimpleProjectileController>().movementSpeed = 6;
    } else {
      proj.GetComponent<SimpleProjectileController>().movementSpeed = 10;
    }
    // Sent after activation and speed setup, so the projectile's handler sees the final state.
    proj.SendMessage ("OnProjectileShot");

    return proj;
  }

  // Selects boss action (move, shoot, etc) that have been added to list
  IEnumerator BossQueueWatchdog() {
    int watchdog = 0;
    while (true) {
      watchdog++;
      // Random.Range with ints excludes its maximum, so each index has the same chance and
      // Length is never reached.
      int rand = Random.Range(0, BossActionList.Length);
      // Rerolls a repeat of the last action without yielding; the watchdog cap of 100 and the
      // single-entry check stop this from spinning forever. The counter is reset on each pick, so
      // a repeat is allowed only after 100 rerolls in a row.
      if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1)
        continue;
      lastAction = BossActionList[rand];
      watchdog = 0;
      Debug.Log("Boss doing " + BossActionList[rand]);
      // Starts the action by its method name and waits for it, so only one action runs at a time.
      // Each list entry must match a coroutine method here.
      yield return StartCoroutine(BossActionList[rand]);
      if (!this.gameObject) break;
    }
  }

  // Boss action list
  static string[] BossActionList = {
    "action_moveToRandPos",
    "action_fastBombardment",
    "action_slowMotionFight"
    };

  // Update is called once per frame
  void Update () {
  	// Calls fadeSound every frame to ramp up the volume.
  	if (CarrotPrefs.isSfx)
   		fadeSound(0);
  }

  void fadeSound(int id) {
    // Adds 0.05 volume per second while the sound plays below 0.5; from 0.05 this takes about 9
    // seconds.
    if (sources[id].isPlaying && sources[id].volume<0.5) {
      sources[id].volume += (0.05f * Time.deltaTime);
    }
  }

  /// <summary>
  /// Becomes invincible, rises 20 units and runs fastBombardment 5 to 9 times with slow
  /// projectiles. It then returns to its earlier spot and resets the flags and the counter.
  /// </summary>
  IEnumerator action_slowMotionFight() {
    if (CarrotPrefs.isSfx) {
      sources[0].volume = 0.05f;
      sources[0].Play();
    }
    var backPosition = transform.localPosition;
    // The integer Range excludes its maximum, so this gives 5 to 9.
    var fightLength = Random.Range (5, 10);
    isInvincible = true;
    yield return StartCoroutine(action_moveTo(new Vector3(transform.localPosition.x, transform.localPosition.y + 20.0f), 0.8f));
    slowMotion = true;
    while (true) {
      yield return new WaitForFixedUpdate();
      yield return StartCoroutine(action_fastBombardment());
      timeCounter ++;
      // The equality test relies on timeCounter being 0 on entry, which both users restore on
      // exit.
      if (timeCounter == fightLength)
        break;
    }
    if (CarrotPrefs.isSfx) {
      sources[0].volume = 0.05f;
      sources[0].Play();
    }
    yield return StartCoroutine(action_moveTo(new Vector3(backPosition.x, backPosition.y), 0.6f));
    isInvincible = false;
    slowMotion = false;
    timeCounter = 0;
  }


  /// <summary>
  /// Moves to a random x between -3 and 4 at multiplier 0.3, firing every 0.4–0.7 s on the way,
  /// then sets the rate back to 0.8.
  /// </summary>
  IEnumerator action_fastBombardment() {
    var targetX = Random.Range(-3.0f, 4.0f);
    var ROF = Random.Range(0.4f, 0.7f);
    shootROF = ROF;
    yield return StartCoroutine(action_moveTo(new Vector3(targetX, transform.localPosition.y), 0.3f));        
    shootROF = 0.8f;

  }

  /// <summary>
  /// After the first trip the boss is already at startPos, so each later round ends after one fixed
  /// step plus two 0.1 s waits.
  /// </summary>
  IEnumerator action_moveToStartPos() {
    var fightLength = Random.Range (5, 10);
    timeCounter = 0;
    while (timeCounter < fightLength) {
     yield return StartCoroutine(action_moveTo(startPos, 0.5f));
    yield return new WaitForSeconds(0.1f);
    timeCounter ++;
    }
    timeCounter=0;
  }

  /// <summary>
  /// Moves 7 × fixedDeltaTime × speedMulti units per fixed step; with a 0.02 s step and 0.5 that is
  /// 0.07 units per step. The loop ends within 0.0001 units, since the squared distance must be at
  /// most 1e-8. While the game is paused the position is held, and the loop keeps waiting.
  /// </summary>
  IEnumerator action_moveTo(Vector3 position, float speedMulti=0.5f, bool delayAfterFinished=true) {
    while (true) {
      yield return new WaitForFixedUpdate();
      var randomshoot = Random.Range (0.0f, 1.0f);
      if (randomshoot > 0.5f) {
        shootType = ShootMode.SHOOT_TRIPLE;
      }
      else
        shootType = ShootMode.SHOOT_SINGLE;
      Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7.0f * Time.fixedDeltaTime * speedMulti);
	    if (!GameControl.isGamePaused)
	    	transform.localPosition = newpos;
      if ((transform.localPosition - position).sqrMagnitude <= 0.00000001f)
        break;

      // Mirrors the x scale and toggles facingRight whenever the target's side no longer matches
      // the flag.
      if (((transform.localPosition - position).x > 0 && !facingRight) || ((transform.localPosition - position).x < 0 && facingRight)) {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        facingRight = !facingRight;
      }
    }
    // Circular moves pass false so that the orbit points chain without pauses.
    if (delayAfterFinished)
      yield return new WaitForSeconds(0.1f);
  }

  IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration) {
    // Point index times 360/resolution degrees; with resolution 100, iteration 25 gives 90°, the
    // point at center + (0, radius).
    float angle = (360.0f/ resolution) * iteration * Mathf.Deg2Rad;
    Vector3 pos = center + new Vector3((float)System.Math.Cos(angle) * radius, (float)System.Math.Sin(angle) * radius, 0);

    // The multiplier works out to speed × π; a speed of 15 gives about 47.1.
    yield return StartCoroutine(action_moveTo(pos, speed * Mathf.Deg2Rad * 180.0f, false));
  }

  // pos - position of the center of orbit, radius - self explanatory
  IEnumerator action_orbit(Vector3 pos, float radius, float speed) {
    int iteration = 0;
    // Runs 101 points, 0 through 100, so the last point lands back on the first and closes the
    // circle.
    while (iteration <= 100) {
      yield return StartCoroutine(action_circularMoveIterable(pos, radius, speed, 100, iteration));
      yield return new WaitForFixedUpdate();
      iteration++;
    }
  }

  /// <summary>
  /// Moves 2 units right of startPos, orbits it twice at radius 2 with a 0.7 s rate, then restores
  /// the rate and sets single shots.
  /// </summary>
  IEnumerator action_orbitAndShoot() {
    // Store start position
    Vector3 pos = startPos; 
    int salves = 0;
    float originalROF = shootROF;
    shootROF = 0.7f; // feels about right for triple shot
    // First iteration, move to a position where boss 'feels right'
    yield return StartCoroutine(action_moveTo(pos + new Vector3(2, 0, 0), 0.5f));
    shootType = ShootMode.SHOOT_TRIPLE;
    while (salves < 2) {
      yield return StartCoroutine(action_orbit(pos, 2, 15.0f));
      salves++;
    }

    shootROF = originalROF;
    shootType = ShootMode.SHOOT_SINGLE;
  }

  IEnumerator action_moveToRandPos() {
    // If the boss is left of x = 0, it targets 0.5–1 level widths to the right of startPos;
    // otherwise the same distance to the left.
    Vector3 rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x  < 0 ? Random.Range(0.5f, 1.0f) :  Random.Range(-1.0f, -0.5f)), 0, 0);
    yield return StartCoroutine(action_moveTo(rand, 0.5f));
  }

  IEnumerator action_dashFromSide(bool fromRight) {
    Vector3 startDash = startPos + new Vector3((fromRight ? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth + 2.0f), 0, 0);
    // Mirrors the dash start across startPos; with a width of 6 and fromRight, the start is
    // startPos + 8 and the end is startPos − 8.
    Vector3 endDash = -(startDash - startPos) + startPos;

    yield return StartCoroutine(action_moveToStartPos());
    // Holds fire while moving to the dash start, then fires every 0.2 s across the dash.
    shouldShoot = false;
    yield return StartCoroutine(action_moveTo(startDash, 0.5f));
    float oldROF = shootROF;
    shootROF = 0.2f;
    shouldShoot = true;
    yield return StartCoroutine(action_moveTo(endDash, 0.6f));
    shootROF = oldROF;
  }

  IEnumerator action_dashFromRandomSide() {
    yield return StartCoroutine(action_dashFromSide(Random.Range(0.0f, 1.0f) > 0.5f));
  }

  IEnumerator action_stompPlayer() {
    yield return StartCoroutine(action_stomp(GameControl.Instance.getPlayerInstance().transform.localPosition.x));
  }

  IEnumerator action_rotateTo(float zang, float time) {
    var accum = 0.0f;
    while (true) {
      yield return new WaitForFixedUpdate();
      accum += Time.fixedDeltaTime;
      // Sets the z angle along a line from 0 to zang over the given time. Clamp01 stops it at
      // exactly zang on the last step.
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y, Mathf.Clamp01(accum / time) * zang);
      if (accum >= time)
        break;
    }
  }

  IEnumerator action_after_delay(float delay, IEnumerator action) {
    yield return new WaitForSeconds(delay);
    yield return StartCoroutine(action);
  }

  /// <summary>
  /// Moves over the x offset from startPos, rises 1 unit, drops 8 units at a triple rate and
  /// returns, with shooting off throughout.
  /// </summary>
  IEnumerator action_stomp(float xpos) {
    Vector3 stompingPos = startPos + new Vector3(xpos, 0, 0);
    yield return StartCoroutine(action_moveTo(stompingPos, 0.5f));
    shouldShoot = false;
    yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,1,0), 0.4f));
    yield return new WaitForSeconds(0.1f);
    yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,-8,0), 3f));

    yield return new WaitForSeconds(0.5f);
    yield return StartCoroutine(action_moveTo(stompingPos, 0.5f));
    yield return new WaitForSeconds(0.5f);
    shouldShoot = true;
  }
}
