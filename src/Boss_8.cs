/*
 * Runs a boss that picks, in random order and never the same action twice in a row, among a random
 * move, a shot aimed at the player and a beam attack. For the beam, shootWithList gives each of
 * five cannons a one-in-three chance, and markShoot blinks the chosen cannons' indicators. The
 * beams are then shown while the boss moves, and on every step action_moveTo calls shoot, which
 * stretches each beam down to the projectile bar. shouldShoot gates both that stretching and the
 * flicker in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (ObjectPoolContainer))]
public class Boss_8 : Enemy_Base {

	private Vector3 startPos;
	private string lastAction = "*no_action*";
	private bool facingRight = true;
	
	private bool shouldShoot = true;
	private float shootROF = 0.5f;
	
	//Referencje
	private Transform projectilemarker;
	/// <summary>
	/// Counts frames only while shouldShoot is true, and drives the beam flicker.
	/// </summary>
	private int beamFrameCount;
	
	private Transform bossClone;
	private Transform DzialoGlowne;
	private Transform DzialoPP;
	private Transform DzialoLL;
	private Transform DzialoP;
	private Transform DzialoL;
	private Transform gameBar;
	
	/// <summary>
	/// The three base lists are index-aligned: entry i of each belongs to the same cannon.
	/// </summary>
	private List<Transform> projectiles = new List<Transform>();
	private List<Transform> projectilesToShoot = new List<Transform>();
	private List<Transform> dziala = new List<Transform>();
	private List<Transform> dzialaToShoot = new List<Transform>();
	private List<Transform> kulki = new List<Transform>();
	private List<Transform> kulkiToShoot = new List<Transform>();
	//Boss actions
	static string[] BossActionList = new string[] {
		"action_moveToRandPos",
		"action_shootWithMove",
		"action_shotProjectile"
	};
	
	private enum ShootMode {
		SHOOT_SINGLE,
		SHOOT_TRIPLE
	}
	private ShootMode shootType;
	
	void OnBossSpawn () {
		// wywoływane gdy boss się pojawia na ekranie
		startPos = transform.localPosition;
		StartCoroutine (BossQueueWatchdog ());
		takeDamage = true;
		// Needs an object tagged PROJECTILE_BAR with a FullWidthBar child. Its y is the floor the
		// beams stretch down to.
		gameBar = GameObject.FindWithTag ("PROJECTILE_BAR").transform.FindChild("FullWidthBar");
	}
	
	protected override void Start () {
		base.Start ();
		projectilemarker = transform.FindChild ("ProjectileMarker");
		DzialoGlowne = transform.FindChild ("DzialoGlowne");
		DzialoPP = transform.FindChild ("DzialoPP");
		DzialoLL = transform.FindChild ("DzialoLL");
		DzialoP = transform.FindChild ("DzialoP");
		DzialoL = transform.FindChild ("DzialoL");
		
		dziala.Add (DzialoGlowne);
		dziala.Add (DzialoPP);
		dziala.Add (DzialoLL);
		dziala.Add (DzialoP);
		dziala.Add (DzialoL);
		kulki.Add (DzialoGlowne.FindChild ("kulki"));
		kulki.Add (DzialoPP.FindChild ("kulki"));
		kulki.Add (DzialoLL.FindChild ("kulki"));
		kulki.Add (DzialoP.FindChild ("kulki"));
		kulki.Add (DzialoL.FindChild ("kulki"));
		
		projectiles.Add (DzialoGlowne.FindChild ("Projectile"));
		projectiles.Add (DzialoPP.FindChild ("Projectile"));
		projectiles.Add (DzialoLL.FindChild ("Projectile"));
		projectiles.Add (DzialoP.FindChild ("Projectile"));
		projectiles.Add (DzialoL.FindChild ("Projectile"));
	}
	
	
	void Update(){
		
		if (shouldShoot) {
			beamFrameCount ++;
			// Every 15th counted frame mirrors each chosen beam on x, which makes it flicker.
			if (beamFrameCount % 15 == 0) {
				foreach (Transform projectile in projectilesToShoot) {
					projectile.localScale = new Vector3 (projectile.localScale.x * -1, projectile.localScale.y, projectile.localScale.z);
				}
			}
		}
	}
	
	IEnumerator BossQueueWatchdog() {
		int watchdog = 0;
		while (true) {
			watchdog++;
			int rand = UnityEngine.Random.Range(0, BossActionList.Length);
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1) continue;
			
			lastAction = BossActionList[rand];
			watchdog = 0;
			
			Debug.Log ("Boss doing " + BossActionList[rand]);
			// Started by method name. The loop waits for that action to finish.
			yield return StartCoroutine (BossActionList[rand]);
			
			if (!gameObject) break;
		}
	}
	
	GameObject spawnProjectile() {
		
		GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
		
		proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
		
		// Aims from the marker at the player. With the player 5 units straight below, Atan2(-5, 0)
		// gives -90 degrees, pointing the shot down.
		Vector3 dir = GameControl.Instance.getPlayerInstance().transform.position - projectilemarker.position;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		proj.transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		
		proj.transform.position = projectilemarker.position;
		proj.SetActive (true);
		proj.SendMessage ("OnProjectileShot");
		
		return proj;
	}
	
	IEnumerator action_shotProjectile() {
		
		GameObject proj = spawnProjectile ();
		
		proj.GetComponent<SimpleProjectileController> ().movementSpeed = 18;
		// eulerAngles reports z in the range 0 to 360, so -90 reads as 270. The cos and sin of
		// either give the same direction, (0, -1).
		proj.GetComponent<SimpleProjectileController> ().movementDirection = new Vector2(Mathf.Cos(proj.transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin (proj.transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
		// Half a second passes before the next action is picked.
		yield return new WaitForSeconds(0.5f);
	}
	
	IEnumerator action_moveToStartPos() {
		yield return StartCoroutine (action_moveTo (startPos, 0.5f));
		yield return new WaitForSeconds (0.3f);
	}
	
	
	void shootWithList() {
		dzialaToShoot.Clear ();
		kulkiToShoot.Clear();
		projectilesToShoot.Clear();
		for (int i = 0; i < dziala.Count; i ++) {
			// The integer range gives 0, 1 or 2, so each cannon joins with chance 1/3. Anywhere
			// from none to all five can be chosen.
			int rand = UnityEngine.Random.Range(0, 3);
			if (rand == 0) {
				dzialaToShoot.Add (dziala[i]);
				kulkiToShoot.Add (kulki[i]);
				// Added together, so index i of the three ToShoot lists always refers to one
				// cannon.
				projectilesToShoot.Add (projectiles[i]);
			}
		}
	}
	
	//Boss action -- Move to position
	IEnumerator action_moveTo(Vector3 position, float speedMulti = 0.5f, bool delayAfterFinished = true) {
		
		while (true) {
			yield return new WaitForFixedUpdate ();
			
			// Same step size as any move: 7 × fixedDeltaTime × speedMulti, or 0.07 units at the
			// default 0.5 and a 0.02 s step.
			Vector3 newpos = Vector3.MoveTowards (transform.localPosition, position, 7 * Time.fixedDeltaTime * speedMulti);
			
			if (! GameControl.isGamePaused)
				transform.localPosition = newpos;
			
			//Boss is already there
			if ((transform.localPosition - position).sqrMagnitude <= 0.00000001) {
				break;
			}
			
			//roatetaion
			if ((transform.localPosition - position).x > 0 && facingRight) {
				// Only the flag flips here. The sprite's scale is not mirrored.
				facingRight = !facingRight;
			}else if((transform.localPosition - position).x < 0 && !facingRight){
				
				facingRight = !facingRight;
			}
			
			// While shooting, each step also waits for shoot, which stretches the beams again and
			// holds for 0.01 s, so steps come less often.
			if (shouldShoot)
				yield return StartCoroutine (shoot ());
		}
		
		if (delayAfterFinished) yield return new WaitForSeconds (0.01f);
	}
	
	IEnumerator action_moveToRandPos() {
		Vector3 rand = startPos + new Vector3 (GameControl.Instance.currentLevelDescriptor.levelWidth * (transform.localPosition.x < 0 ? UnityEngine.Random.Range (0.5f, 1) : UnityEngine.Random.Range (-1f, -0.5f)), 0, 0);
		yield return StartCoroutine (action_moveTo (rand));
	}
	
	IEnumerator action_after_delay (float delay, IEnumerator action) {
		yield return new WaitForSeconds (delay);
		yield return StartCoroutine (action);
	}
	
	IEnumerator action_shootWithMove() {
		// Does nothing once the game is over.
		if (!GameControl.isGameOver) {
			shouldShoot = true;
			// Blinking takes one second per chosen cannon, up to five seconds, before the beams
			// appear.
			yield return StartCoroutine (markShoot ());
			
			foreach (Transform projectile in projectilesToShoot) {
				projectile.gameObject.SetActive (true);
			}
			
			// The beams stay visible for the whole move and are stretched again on each step.
			yield return StartCoroutine (action_moveToRandPos());
			
			// Cleared after the move so that later moves don't run shoot.
			shouldShoot = false;
			foreach (Transform projectile in projectilesToShoot) {
				projectile.gameObject.SetActive (false);
			}
		}
	}
	
	int findDzialo(Transform dzialo) {
		int i = 0;
		for (; i < dzialaToShoot.Count; i ++) {
			// Matches by name and returns the index in dzialaToShoot, or Count if nothing matches.
			// The caller passes members of that same list, so a match is found and its index
			// points into the aligned projectilesToShoot.
			if (dzialaToShoot[i].name == dzialo.name) break;
		}
		return i;
	}
	
	IEnumerator shoot() {
		if (shouldShoot) {
			foreach (Transform dzialo in dzialaToShoot) {
				Transform projectile = projectilesToShoot[findDzialo(dzialo)];
				
				float newH = dzialo.position.y - gameBar.transform.position.y;
				// Scales the beam so its rect height reaches from the cannon down to the bar. For
				// example, a cannon at y 4, the bar at y -3 and a rect height of 2 give scaleY
				// 3.5.
				float scaleY = (newH/projectile.GetComponent<RectTransform>().rect.height);
				projectile.localScale = new Vector3(projectile.localScale.x, scaleY, projectile.localScale.z);
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	IEnumerator markShoot() {
		shootWithList ();
		foreach (Transform kulka in kulkiToShoot) {
			kulka.gameObject.SetActive(true);
			// Ten ticks of 0.1 s each: even ticks show the indicator and negate both scale axes,
			// odd ticks hide it. Five negations leave the indicator's scale inverted after each
			// blink.
			for (int i = 0; i < 10; i ++) {
				if (i % 2 == 0) {
					kulka.gameObject.SetActive(true);
					kulka.transform.localScale = new Vector3 (kulka.transform.localScale.x * -1, kulka.transform.localScale.y * -1, kulka.transform.localScale.z);
				} else {
					kulka.gameObject.SetActive(false);
				}
				yield return new WaitForSeconds(0.1f);
			}
			// Hidden at the end, so only one indicator blinks at a time.
			kulka.gameObject.SetActive(false);	
		} 
	}
}
