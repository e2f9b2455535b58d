using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(ObjectPoolContainer))]
public class Boss_3 : Enemy_Base {
  Vector3 startPos;
  
  GameObject gameBar;     // projectile bar game object

  string lastAction = "*no_action*";
  bool shouldShoot = true;
  float shootROF = 0.5f; // Time in seconds between projectile spawns


  // Stuff that's handy 
  Transform projectilemarker; // The empty object that marks where a projectile should spawn from
  /// <summary>
  /// Start reads one entry of wartosciRotacjiPociskow per child, so more than 8 children would go
  /// past the end of that array.
  /// </summary>
  int liczbaDzialek;          // number of gun marks (normal 8)
  Transform dzialka;          // reference to main gun holder

  List <Transform> listaDzialek = new List<Transform>();   // list of gun marks
  List<Vector3> listaWektorowRotacji = new List<Vector3>();// list of vectors for local rotation
  float[] wartosciRotacjiPociskow = {-40f, -90f, -130f, -180f, 130f, 90f, 40f, 0f};

  Vector2[] kierunkiLotuPociskow = {new Vector2(-0.5f,-1f), new Vector2(-1f,0f), new Vector2(-0.5f,1f), new Vector2(0f,1f), new Vector2(0.5f,1f), new Vector2(1f,0f), new Vector2(0.5f,-1f), new Vector2(0f,-1f)};

  ShootMode shootType = ShootMode.SHOOT_TRIPLE;

  // Boss action list
  static string[] BossActionList = {
    "action_moveToRandPos",
    "action_moveToStartPos",
    "action_fastBombardment",
    "action_slowMassiveBombardment",
    "bounceAttack"
    };

  private enum ShootMode { SHOOT_SINGLE, SHOOT_TRIPLE, SHOOT_FULL };
  private void OnBossSpawn() {
    startPos = this.transform.localPosition;

    StartCoroutine(BossQueueWatchdog());
    StartCoroutine(BossShootWatchdog());

    gameObject.GetComponent<ObjectPoolContainer>().pool.fillPool(5);

    takeDamage = true;
  }



  // Start is called just before any of the Update methods is called for the first time
  protected override void Start () {
    base.Start ();

    // finds game objects and parameters
    projectilemarker = this.transform.FindChild ("ProjectileMarker");
    gameBar = GameObject.FindWithTag("PROJECTILE_BAR");
    dzialka = this.transform.FindChild ("Dzialka");
    liczbaDzialek = dzialka.childCount;

    // fills gun list and rotation vector list
    for (int a = 0; a < liczbaDzialek; a++) {
      listaDzialek.Add(dzialka.GetChild(a));
      listaWektorowRotacji.Add(new Vector3(0,0,wartosciRotacjiPociskow[a]));
    }

  }

  // Handles bosses shooting and calling spawnProjectile
  IEnumerator BossShootWatchdog() {
    while (true) {
      yield return new WaitForSeconds(shootROF);  // speed of shooting recharge
      if (!this.gameObject) break;
      if (!shouldShoot)
        continue; // if action requested boss to freeze shooting
      if (GameControl.isGamePaused)
        continue; // if we are paused, halt

      // single shot from the last gun
      if (shootType == ShootMode.SHOOT_SINGLE) {
        // Single mode fires at least every 0.5 s; a faster rate, such as the 0.2 set by
        // action_fastBombardment, is kept.
        shootROF = Mathf.Min(shootROF, 0.5f);
        spawnProjectile(listaDzialek[listaDzialek.Count-1],new Vector3(0,0,0),10f);
      } 

      if (shootType == ShootMode.SHOOT_FULL) {
        for (int i = 0; i < liczbaDzialek; i++) {
          // Gun 7 is skipped in the full volley. The single shot uses the last gun in the list
          // instead.
          if(i ==7) {
            continue;
          }
          GameObject projectile = spawnProjectile(listaDzialek[i],listaWektorowRotacji[i],10f);
          projectile.GetComponent<SimpleProjectileController>().movementDirection = kierunkiLotuPociskow[i];
        }
      }

      if (shootType == ShootMode.SHOOT_TRIPLE) {
        GameObject projectile1 = spawnProjectile(listaDzialek[0],listaWektorowRotacji[0],10f);
        GameObject projectile7 = spawnProjectile(listaDzialek[6],listaWektorowRotacji[6],10f);

        projectile1.GetComponent<SimpleProjectileController>().movementDirection = kierunkiLotuPociskow[0];
        projectile7.GetComponent<SimpleProjectileController>().movementDirection = kierunkiLotuPociskow[6];
      }
    }
  }

  GameObject projectileDup;

  GameObject spawnProjectile(Transform gunMark, Vector3 projRotation, float speed=10.0f) {
    if (CarrotPrefs.isSfx) {
      CarrotSoundManager.Instance.playSFX(SoundList.unknown_shoot) ;
    }

    projectileDup = GetComponent<ObjectPoolContainer>().pool.requestObject();
    projectileDup.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);

    projectileDup.transform.position = gunMark.position;
    projectileDup.SetActive(true);
    projectileDup.SendMessage ("OnProjectileShot");
    // The boss rotation is copied first, and the per-gun angle is then added on top of it.
    projectileDup.transform.rotation = this.transform.rotation;
    projectileDup.GetComponent<SimpleProjectileController>().movementSpeed = speed;

    // GetComponentInChildren also checks the object itself first, so this rotates the projectile's
    // own transform.
    projectileDup.GetComponentInChildren<Transform>().Rotate(projRotation);

    return projectileDup;
  }

  // Selects boss action (move, shoot, etc) that have been added to list
  IEnumerator BossQueueWatchdog() {
    int watchdog = 0;
    while (true) {
      watchdog++;
      // The integer range gives each index the same chance and never reaches Length.
      int rand = Random.Range(0, BossActionList.Length);
      // The watchdog cap stops endless rerolls when the same action keeps being drawn. It is reset
      // on each pick, so a repeat is allowed only after 100 rerolls in a row.
      if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1)
        continue;
      lastAction = BossActionList[rand];
      watchdog = 0;
      Debug.Log("Boss doing " + BossActionList[rand]);
      // StartCoroutine by name needs each list entry to match an IEnumerator method on this class.
      yield return StartCoroutine(BossActionList[rand]);
      if (!this.gameObject) break;
    }
  }

  IEnumerator action_moveToStartPos() {
    yield return StartCoroutine(action_moveTo(startPos, 0.5f));
    shootROF = 0.3f;
    // shootType is left at SHOOT_FULL after this ends, until the next action changes it.
    shootType = ShootMode.SHOOT_FULL; // All guns shoot
    yield return new WaitForSeconds(2);
    shootROF = 0.5f;
  }

  IEnumerator action_moveTo(Vector3 position, float speedMulti=0.5f, bool delayAfterFinished=true) {
    while (true) {
      yield return new WaitForFixedUpdate();
      Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7.0f * Time.fixedDeltaTime * speedMulti);
      if (!GameControl.isGamePaused)
        transform.localPosition = newpos;
      if ((transform.localPosition - position).sqrMagnitude <= 0.00000001f)
        break;
    }
    if (delayAfterFinished)
      yield return new WaitForSeconds(0.1f);
  }


  IEnumerator action_moveToRandPos() {
    Vector3 rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x  < 0 ? Random.Range(0.5f, 1.0f) :  Random.Range(-1.0f, -0.5f)), 0, 0);
    shootType = ShootMode.SHOOT_SINGLE;
    yield return StartCoroutine(action_moveTo(rand, 0.5f));
  }

  IEnumerator action_fastBombardment() {
    shootType = ShootMode.SHOOT_SINGLE;
    float barlength = gameBar.GetComponent<BoxCollider2D>().size.x;
    // The target x is a random point within the bar collider's width, centred on the bar.
    float targetX = gameBar.transform.position.x + Random.Range(-barlength/2, barlength/2);
    shootROF = 0.2f;
    yield return StartCoroutine(action_moveTo(new Vector3(targetX, startPos.y), 0.8f));
    shootROF = 0.5f;
  }

  IEnumerator action_slowMassiveBombardment() {
    shootType = ShootMode.SHOOT_TRIPLE;
    float barlength = gameBar.GetComponent<BoxCollider2D>().size.x;
    float targetX = gameBar.transform.position.x + Random.Range(-barlength/2, barlength/2);
    shootROF = 0.2f;
    yield return StartCoroutine(action_moveTo(new Vector3(targetX, startPos.y), 0.1f));
    shootROF = 0.5f;
  }

  IEnumerator bounceAttack() {
    Transform father = dzialka.parent.transform;
    // Not awaited, so the move back to the start runs alongside the jump and action_moveToRandPos,
    // and both moves write the position each tick.
    StartCoroutine(action_moveToStartPos());
    shootType = ShootMode.SHOOT_TRIPLE;
    // DOJump moves the gun holder's parent to x = -2 in one second with two hops of 0.5. It is
    // fire-and-forget and does not wait for the tween.
    father.DOJump(new Vector3(-2,father.localPosition.y, father.localPosition.z), 0.5f,2,1f,false);
    yield return StartCoroutine(action_moveToRandPos());
  }
}
