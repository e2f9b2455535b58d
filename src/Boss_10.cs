/*
 * Runs a boss that acts through two coroutines started on spawn: one picks named actions from a
 * list and runs them one after another, the other fires projectiles on a timer. They share
 * shouldShoot, shootROF and shootType, so an action can pause, speed up or widen the timed fire
 * while it plays and must set them back when done. Ordinary shots come from one of two side guns,
 * chosen at random, with a matching bone animation. The center gun uses its own pool and is fired
 * only by action_shootFromCenterGun.
 */
using System.Collections;
using SmoothMoves;
using UnityEngine;

[RequireComponent(typeof(ObjectPoolContainer))]
public class Boss_10 : Enemy_Base {	
	private enum ShootMode { SHOOT_SINGLE, SHOOT_TRIPLE };
	/// <summary>
	/// Each name is passed to StartCoroutine(string), so it must match a parameterless IEnumerator
	/// method of this class exactly; a renamed method is only found missing at runtime.
	/// </summary>
	private static string[] BossActionList = {
        "action_moveToRandPos",
        "action_raid",
        "action_shootFromCenterGun"
    };

	private string lastAction = "*no_action*";
	private bool facingRight = true;                  // For determining which way the bird is currently facing.
	private bool shouldShoot = true;
	/// <summary>
	/// Seconds between timed shots. It is read when each wait starts, so a change applies from the
	/// next shot.
	/// </summary>
	private float shootROF = 0.6f;
	private Vector3 startPos;
	private BoneAnimation bossAnim;
	private ShootMode shootType;

	/// <summary>
	/// Side-gun shots are requested from poolContainerSides and center-gun shots from
	/// poolContainerCenter.
	/// </summary>
	public ObjectPoolContainer poolContainerSides;
	public ObjectPoolContainer poolContainerCenter;

    protected override void Start(){
    	base.Start();
    }

	/// <summary>
	/// bossAnim and startPos must be set before the coroutines start, because a coroutine runs up
	/// to its first yield at once and the first action already uses both.
	/// </summary>
	void OnBossSpawn(){
		bossAnim = GetComponentInChildren<BoneAnimation>();
		startPos = transform.localPosition;
    	StartCoroutine(BossQueueWatchdog());
    	StartCoroutine(BossShootWatchdog());
    	GetComponent<ObjectPoolContainer>().pool.fillPool(5);
		takeDamage = true;
	}

	IEnumerator BossShootWatchdog() {
        while (true) {
			// The wait comes first, so the first shot fires shootROF seconds after spawn; a paused
			// game or shouldShoot set to false only skips that tick.
			yield return new WaitForSeconds(shootROF);

			if (!gameObject) {break;}

			if(!shouldShoot){continue;}

			if(GameControl.isGamePaused){ continue; }


			GameObject proj = spawnProjectile();

			if(CarrotPrefs.isSfx){
    			CarrotSoundManager.Instance.playSFX(25);
    		}
			
			proj.transform.localEulerAngles = Vector3.zero;
    		// The extra shots fly at 245 and 295 degrees (the radian constants times 180/pi), 25
    		// degrees either side of straight down, matching their ±25 sprite rotation.
    		if(shootType == ShootMode.SHOOT_TRIPLE){
    			GameObject leftProj = spawnProjectile();
	    		GameObject rightProj = spawnProjectile();

    			leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(4.276057f), Mathf.Sin(4.276057f));
				leftProj.transform.localEulerAngles = new Vector3(0,0,-25);
    			rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(5.148721f), Mathf.Sin(5.148721f));
				rightProj.transform.localEulerAngles = new Vector3(0,0,25);
    		}
        }
    }

    GameObject spawnProjectile(){
    	// The int overload returns only 0 or 1, so one of the two animations is always chosen. 0
    	// plays ShootR and becomes -1 for an x offset of -1.8; 1 plays ShootL with an offset of
    	// +1.8.
    	int rand = Random.Range(0,2);
    	string animation = string.Empty;
    	if(rand == 0){
    		animation = "ShootR";
    		rand = -1;
    	}else if(rand == 1){
    		animation = "ShootL";
    	}

    	bossAnim.Play(animation);

      	// The offset is added to the boss's localPosition and then set as the projectile's
      	// localPosition under the projectile container.
      	return spawnProjectile(transform.localPosition + new Vector3(1.8f*rand, 0,0), poolContainerSides);
    }

    /// <summary>
    /// Reparenting with worldPositionStays false before setting localPosition places the shot in
    /// the container's frame. The object is activated before it is sent OnProjectileShot.
    /// </summary>
    GameObject spawnProjectile(Vector3 position, ObjectPoolContainer poolContainer){
     	GameObject proj = poolContainer.pool.requestObject();
    	proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
    	proj.transform.localPosition = position;
 		proj.SetActive(true);
 		proj.SendMessage("OnProjectileShot");

 		return proj;
    }

    /// <summary>
    /// A repeated pick is rerolled without yielding, up to 100 tries. Index 0 (moving) may repeat,
    /// so a repeat of action_raid is rerolled but a second move is not.
    /// </summary>
    IEnumerator BossQueueWatchdog() {
    	int watchdog = 0;
        while (true) {
        	watchdog++;
			// Pick an action to do
        	int rand = Random.Range(0,BossActionList.Length);

			// Prevent the same action from happening twice in a row
        	if(BossActionList[rand] == lastAction && watchdog<100 && BossActionList.Length>1 && rand != 0){
        		continue;
        	}

        	lastAction = BossActionList[rand];
        	watchdog = 0;

        	Debug.Log("Boss doing " + BossActionList[rand]);

        	// Move into position for an attack
        	yield return StartCoroutine(BossActionList[rand]);

        	if (!gameObject) {break;}
        }
    }
    
    IEnumerator action_moveToStartPos(){
    	yield return StartCoroutine(action_moveTo(startPos));  
    	yield return new WaitForSeconds(0.1f);	  	
    }
    
    /// <summary>
    /// Each fixed step moves at most 7 * fixedDeltaTime * speedMulti. With a 0.02 s step and the
    /// default 0.5, that is 0.07 units. Arrival means a squared distance of at most 1e-8, which is
    /// a distance of 0.0001. While paused the loop keeps waiting but does not move.
    /// </summary>
    IEnumerator action_moveTo(Vector3 position, float speedMulti=0.5f, bool delayAfterFinished = true){
    	while(true){

    		yield return new WaitForFixedUpdate();
       		
			// Move towards target pos
			Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7*Time.fixedDeltaTime*speedMulti);

 			if(!GameControl.isGamePaused){
				transform.localPosition = newpos;
 			}

			// Check if we have reached the target pos
			if((transform.localPosition - position).sqrMagnitude <= 0.00000001f){
				// If we are there, break out of this loop and go to next action
				break;
			}


			// Track the facing direction if we're moving to opposite facing direction
			if((transform.localPosition - position).x > 0 && facingRight ||
				(transform.localPosition - position).x < 0 && !facingRight){
				
				// Set to reflect new facing direction
				facingRight = !facingRight;
			}
		}

		// Chained moves such as orbit points pass false so that they run without a pause between
		// them.
		if(delayAfterFinished){
			yield return new WaitForSeconds(0.1f);	
		}

	} 

	// Moves to the point on a circle that belongs to a specific iteration
	IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration){
		// Calculate the angle of the specific iteration, then convert it to radian
		float angle = (360f/resolution * iteration) *Mathf.Deg2Rad;

		// With resolution 100 and iteration 25, the angle is 90 degrees (pi/2), so the point is
		// center + (0, radius).
		Vector3 pos = center + new Vector3((float)System.Math.Cos(angle)*radius, (float)System.Math.Sin(angle)*radius, 0);
	
		// The speed becomes speed * pi; orbit's 15 gives a multiplier of about 47.1.
		yield return StartCoroutine(action_moveTo(pos, speed*Mathf.Deg2Rad * 180f, false));  
        
	}

	IEnumerator action_orbit(Vector3 pos, float radius, float speed){
		// Iteration keeps track of the number of divisions, the current position is travelling in, which is then used
		// to calculate the angle. At the same time, it bounds the total angle that we want to move
		int iteration = 0;

		// Iterations 0 through 100 give 101 points, and the last one (360 degrees) equals the
		// first, so the boss ends a full circle where it began.
		while(iteration <= 100){
			yield return StartCoroutine(action_circularMoveIterable(pos, radius, speed, 100, iteration));

			yield return new WaitForFixedUpdate();

			iteration++;
		}

	}

	IEnumerator action_orbitAndShoot(){
		
		Vector3 pos = startPos;

		int salves = 0;
		float originalROF = shootROF;
		shootROF = 0.7f;

		// startPos + (2,0,0) is the angle-0 point of the radius-2 orbit, so the first orbit step
		// starts on the circle.
		yield return StartCoroutine(action_moveTo(pos+new Vector3(2,0,0)));  

		shootType = ShootMode.SHOOT_TRIPLE;

		while(salves < 2){
			yield return StartCoroutine(action_orbit(pos,2, 15));

			salves++;
		}
		
		shootROF = originalROF;
		shootType = ShootMode.SHOOT_SINGLE;

	}

	IEnumerator action_moveToRandPos(){
		// A boss left of local x 0 heads right and one at or right of 0 heads left. With a
		// levelWidth of 4 and x = -1, the target is startPos.x plus 2 to 4.
		bossAnim.CrossFade("Walk");

    	// Pick a spot to move to
    	Vector3 rand;

    	// Move towards the askew edge
    	rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * 
    		(transform.localPosition.x<0 ? Random.Range(0.5f,1) : Random.Range(-1,-0.5f)), 0,0);


    	// Move into position for an attack
    	yield return StartCoroutine(action_moveTo(rand, 0.2f));

	}

	IEnumerator action_dashFromSide(bool fromRight){
    	// Pick a spot to move to
    	Vector3 fromPos;

    	// Move away from player first
    	fromPos = startPos + new Vector3((fromRight ? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth+2), 0,0);

    	// toPos mirrors fromPos through startPos, so the dash crosses the arena.
    	Vector3 toPos = -(fromPos-startPos) + startPos;

    	// Move into position for an attack
    	yield return StartCoroutine(action_moveToStartPos());
    	// Firing stops for the retreat, then resumes at 0.2 s for the pass, and the saved rate is
    	// restored afterwards.
    	shouldShoot = false;
    	yield return StartCoroutine(action_moveTo(fromPos));

    	float oldROF = shootROF;	
    	shootROF = 0.2f;

    	shouldShoot = true;
    	yield return StartCoroutine(action_moveTo(toPos, 0.6f));
    	shootROF = oldROF;
	}

	IEnumerator action_dashFromRandomSide(){
    	yield return StartCoroutine(action_dashFromSide(Random.Range(0f,1f)>0.5f));
	}

	IEnumerator action_stompPlayer(){
    	yield return StartCoroutine(action_stomp(GameControl.Instance.getPlayerInstance().transform.localPosition.x));  
	}

	IEnumerator action_rotateTo(float zang, float time){
		float accum = 0f;

		while(true){
			yield return new WaitForFixedUpdate();

			accum += Time.fixedDeltaTime; 

			// The z angle grows linearly from 0 to zang over time seconds and stays at zang.
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum/time) * zang);

			if(accum >= time){
				break;
			}

		}

	}
	
	IEnumerator action_after_delay(float delay, IEnumerator action){
  			yield return new WaitForSeconds(delay);  
  			// Waits delay seconds, then runs the given coroutine to its end.
  			yield return StartCoroutine(action);
	}
    
    IEnumerator action_stomp(float xpos){
    	// Stomp
    	Vector3 stompingPos = startPos + new Vector3(xpos, 0,0);
    	yield return StartCoroutine(action_moveTo(stompingPos));  
    	// Fire is held from the wind-up through the drop of 8 units at speed 3 and the return.
    	shouldShoot = false;
    	yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,1,0), 0.4f)); 
  		yield return new WaitForSeconds(0.1f);	
  		yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,-8,0), 3)); 
  		yield return new WaitForSeconds(0.5f);	
  		yield return StartCoroutine(action_moveTo(stompingPos));  
  		yield return new WaitForSeconds(0.5f);	
  		shouldShoot = true;
    }
    IEnumerator action_raid(){
    	// Timed fire is off for the whole raid. Each phase waits until bossAnim stops playing,
    	// checked once per fixed step.
    	shouldShoot = false;

    	yield return new WaitForSeconds(0.2f);	

    	// Prepare
    	bossAnim.Play("JumpBegin");
    	if(CarrotPrefs.isSfx){
    		CarrotSoundManager.Instance.playSFX(28);
    	}
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}

    	// Jump up
    	bossAnim.Play("JumpUp");
    	// pos is taken once. The first hop rises 1 and lands 5.7 below pos; the second rises to
    	// 0.5 above pos and returns to pos, so the raid ends where it started.
    	Vector3 pos = transform.position;
    	yield return StartCoroutine(action_moveTo(pos + Vector3.up*1f, 0.7f, false));  
    	yield return StartCoroutine(action_moveTo(pos - Vector3.up* 5.7f, 1.3f, false));  

    	// Land
    	bossAnim.Play("JumpEnd");
    	if(CarrotPrefs.isSfx){
    		CarrotSoundManager.Instance.stopSFX(28);
    		CarrotSoundManager.Instance.playSFX(27);
    	}
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}
    	yield return new WaitForSeconds(0.1f);	

    	// Prepare
    	bossAnim.Play("JumpBegin");
    	if(CarrotPrefs.isSfx){
    		CarrotSoundManager.Instance.playSFX(28);
    	}
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}

    	// Jump up
    	bossAnim.Play("JumpUp");
    	if(CarrotPrefs.isSfx){
    		CarrotSoundManager.Instance.stopSFX(28);
    	}
    	yield return StartCoroutine(action_moveTo(pos + Vector3.up*0.5f, 1.3f, false));  
    	yield return StartCoroutine(action_moveTo(pos, 1f, false));  

    	// Land
    	bossAnim.Play("JumpEnd");
    	if(CarrotPrefs.isSfx){
    		CarrotSoundManager.Instance.stopSFX(28);
    		CarrotSoundManager.Instance.playSFX(27);
    	}
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}

    	yield return new WaitForSeconds(0.1f);	

		shouldShoot = true;

    }

    IEnumerator action_shootFromCenterGun(){

		shouldShoot = false;

   		yield return new WaitForSeconds(0.2f);	

    	bossAnim.Play("ShootCPrepare");
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}


    	// The int overload gives 1, 2 or 3 shots.
    	int numberOfShots = Random.Range(1,4);
    	int i = 0;

	    while(i < numberOfShots){

	    	// This is started without yield, so each projectile's flight runs alongside the ShootC
	    	// animation.
	    	StartCoroutine(spawnProjectileFromCenterGun());
	    	bossAnim.Play("ShootC");
	    	while(bossAnim.isPlaying){
	    		yield return new WaitForFixedUpdate();
	    	}
	    	i++;
	    }

		yield return new WaitForSeconds(0.1f);	


   		bossAnim.Play("ShootCEnd");
    	while(bossAnim.isPlaying){
    		yield return new WaitForFixedUpdate();
    	}

		shouldShoot = true;

    }

    /// <summary>
    /// The shot spawns 4 units above the boss, flies up rotated 180 degrees for 0.2 s, then turns
    /// and flies down.
    /// </summary>
    IEnumerator spawnProjectileFromCenterGun(){
		GameObject proj = spawnProjectile(transform.localPosition + new Vector3(0,4f,0), poolContainerCenter);
		if(CarrotPrefs.isSfx){
    			CarrotSoundManager.Instance.playSFX(26);
    		}
		proj.transform.localEulerAngles = new Vector3(0,0,180);
    	proj.GetComponent<SimpleProjectileController>().movementDirection = Vector2.up;

		yield return(new WaitForSeconds(0.2f));

		proj.transform.localEulerAngles = Vector3.zero;
    	proj.GetComponent<SimpleProjectileController>().movementDirection = Vector2.down;

    }
 
}
