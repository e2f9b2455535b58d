using System.Collections;
using UnityEngine;

/// <summary>
/// Boss attack loop driven by coroutines named in BossActionList; firing runs in a separate
/// coroutine that reads shootROF, shouldShoot and shootType.
/// </summary>
[RequireComponent(typeof(ObjectPoolContainer))]
public class Boss_1 : Enemy_Base {	
	private enum ShootMode { SHOOT_SINGLE, SHOOT_TRIPLE };
	/// <summary>
	/// Entries are coroutine names started by string, so each must match a method name exactly or
	/// StartCoroutine finds nothing to run.
	/// </summary>
	private static string[] BossActionList = {
        "action_moveToRandPos",
        "action_shotFromEdge",
        "action_fastBombardment"
    };

	private string lastAction = "*no_action*";
	private bool facingRight = true;                  // For determining which way the bird is currently facing.
	private bool shouldShoot = true;
	private float shootROF = 0.5f;
	private Vector3 startPos;
	private Transform projectilemarker;
	private float currentangle;
	private float lastangle;
	private GameObject gameBar;
	private ShootMode shootType;

	void OnBossSpawn(){
		startPos = transform.localPosition;
    	// Both loops start only when OnBossSpawn is received; Start alone leaves the boss idle and
    	// startPos unset.
    	StartCoroutine(BossQueueWatchdog());
    	StartCoroutine(BossShootWatchdog());
    	GetComponent<ObjectPoolContainer>().pool.fillPool(5);
		takeDamage = true;
	}

    protected override void Start(){
    	base.Start();
    	projectilemarker = transform.FindChild("ProjectileMarker");
    	gameBar = GameObject.FindWithTag("PROJECTILE_BAR");
    }

	IEnumerator BossShootWatchdog() {
        while (true) {
			// shootROF is read once per wait, so a change takes effect only after the current
			// interval ends.
			yield return new WaitForSeconds(shootROF);

			if (!gameObject) {break;}

			if(!shouldShoot){continue;}

			if(GameControl.isGamePaused){ continue; }


			GameObject proj = spawnProjectile();
			
			proj.transform.localEulerAngles = Vector3.zero;

			// lastangle is set to 45 or -45 when a tilt from an edge starts, and action_rotateTo
			// sets it back to 0 on the way back, so the angled path applies only while tilting.
			if(lastangle == 45){
				proj.transform.rotation = transform.rotation;
	 			// The marker's z angle is divided by 100 here but by 1000 on the other side, so
	 			// the two edges give different sideways speeds.
	 			proj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(projectilemarker.rotation.eulerAngles.z/100,-1);
			}
			if(lastangle == -45){
				proj.transform.rotation = transform.rotation;
	 			proj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(-projectilemarker.rotation.eulerAngles.z/1000,-1);
			}

    		if(shootType == ShootMode.SHOOT_TRIPLE){
    			GameObject leftProj = spawnProjectile();
	    		GameObject rightProj = spawnProjectile();

    			// 4.276057 and 5.148721 radians lie about 25 degrees either side of straight down
    			// (4.712389), matching the -25 and 25 sprite tilts.
    			leftProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(4.276057f), Mathf.Sin(4.276057f));
				leftProj.transform.localEulerAngles = new Vector3(0,0,-25);
    			rightProj.GetComponent<SimpleProjectileController>().movementDirection = new Vector2(Mathf.Cos(5.148721f), Mathf.Sin(5.148721f));
				rightProj.transform.localEulerAngles = new Vector3(0,0,25);
    		}
        }
    }

    GameObject spawnProjectile(){
    	if(CarrotPrefs.isSfx){
	    	CarrotSoundManager.Instance.playSFX(5);
	    }

     	GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
    	// With worldPositionStays false the local transform is kept, so the world position is set
    	// right after.
    	proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
    	proj.transform.position = projectilemarker.position;
 		proj.SetActive(true);
 		proj.SendMessage("OnProjectileShot");
		// Callers may override this rotation; it starts out matching the boss tilt.
		proj.transform.rotation = transform.rotation;

 		return proj;
    }

    IEnumerator BossQueueWatchdog() {
    	int watchdog = 0;
        while (true) {
        	watchdog++;
			// Pick an action to do
        	int rand = Random.Range(0, BossActionList.Length);

			// Prevent the same action from happening twice in a row
        	if(BossActionList[rand] == lastAction && watchdog<100 && BossActionList.Length>1){
        		continue;
        	}

        	lastAction = BossActionList[rand];
        	watchdog = 0;

        	// Move into position for an attack
        	yield return StartCoroutine(BossActionList[rand]);

        	if (!gameObject) {break;}
        }
    }
    
    IEnumerator action_moveToStartPos(){
    	yield return StartCoroutine(action_moveTo(startPos));  
    	yield return new WaitForSeconds(0.1f);	  	
    }

    IEnumerator action_shotFromEdge(){
    	float edge = Random.Range(0f,1f);
    	if(edge < 0.5f){
    		// A positive offset puts the boss on one side, then it tilts -45; the other side tilts
    		// 45.
    		edge = 3.2f;
    	}else{
    		edge = -3.2f;
    	}
    	yield return StartCoroutine(action_moveTo(new Vector3(startPos.x + edge, startPos.y)));  
    	if(edge == 3.2f){
    		lastangle = -45;
  			yield return StartCoroutine(action_rotateTo(-45,3));
    	}else{
    		lastangle = 45;
			yield return StartCoroutine(action_rotateTo(45,3));
    	}


    }


    IEnumerator action_fastBombardment(){
    	float barlength = gameBar.GetComponent<BoxCollider2D>().size.x;
    	float targetX = gameBar.transform.position.x + Random.Range(-barlength/2, barlength/2);

    	// The faster rate lasts only for the sweep and is restored to 0.5 afterwards.
    	shootROF = 0.2f;

    	yield return StartCoroutine(action_moveTo(new Vector3(targetX, startPos.y),0.8f));

    	shootROF = 0.5f;
    }
    
    IEnumerator action_moveTo(Vector3 position, float speedMulti=0.5f, bool delayAfterFinished = true){
    	while(true){

    		// Waiting first means each step happens in fixed time, even on the first pass.
    		yield return new WaitForFixedUpdate();
       		
			// Move towards target pos
			Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7*Time.fixedDeltaTime*speedMulti);

 			// While paused the position is held but the loop keeps waiting, so the action resumes
 			// afterwards.
 			if(!GameControl.isGamePaused){
				transform.localPosition = newpos;
 			}

			// Check if we have reached the target pos
			if((transform.localPosition - position).sqrMagnitude <= 0.00000001f){
				// If we are there, break out of this loop and go to next action
				break;
			}


			// Flip the sprite if we're moving to opposite facing direction
			if((transform.localPosition - position).x > 0 && facingRight ||
				(transform.localPosition - position).x < 0 && !facingRight){
				

				// Mirrors the sprite by negating the x scale; facingRight keeps track of which way
				// it now points.
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

				// Set to reflect new facing direction
				facingRight = !facingRight;
			}
		}

		if(delayAfterFinished){
			yield return new WaitForSeconds(0.1f);	
		}

	} 

	// Moves to the point on a circle that belongs to a specific iteration
	IEnumerator action_circularMoveIterable(Vector3 center, float radius, float speed, int resolution, int iteration){
		// Calculate the angle of the specific iteration, then convert it to radian
		float angle = (360f/resolution * iteration) *Mathf.Deg2Rad;

		Vector3 pos = center + new Vector3((float)System.Math.Cos(angle)*radius, (float)System.Math.Sin(angle)*radius, 0);
	
		// speed*Deg2Rad*180 equals speed*pi, so speed 15 gives a multiplier of about 47.
		yield return StartCoroutine(action_moveTo(pos, speed*Mathf.Deg2Rad * 180f, false));  
        
	}

	IEnumerator action_orbit(Vector3 pos, float radius, float speed){
		// Iteration keeps track of the number of divisions, the current position is travelling in, which is then used
		// to calculate the angle. At the same time, it bounds the total angle that we want to move
		int iteration = 0;

		// Iterations 0 through 100 at resolution 100 cover one full circle, ending back at the
		// start angle.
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
		// The caller's rate is saved and restored after both orbits.
		shootROF = 0.7f;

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

    	// Pick a spot to move to
    	Vector3 rand;

    	// Move towards the askew edge
    	rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * 
    		(transform.localPosition.x<0 ? Random.Range(0.5f,1) : Random.Range(-1,-0.5f)), 0,0);


    	// Move into position for an attack
    	yield return StartCoroutine(action_moveTo(rand));

	}

	IEnumerator action_dashFromSide(bool fromRight){
    	// Pick a spot to move to
    	Vector3 fromPos;

    	// Move away from player first
    	fromPos = startPos + new Vector3((fromRight ? 1 : -1) * (GameControl.Instance.currentLevelDescriptor.levelWidth+2), 0,0);

    	// toPos mirrors fromPos through startPos, so the dash crosses the whole arena.
    	Vector3 toPos = -(fromPos-startPos) + startPos;

    	// Move into position for an attack
    	yield return StartCoroutine(action_moveToStartPos());
    	// Firing is off while retreating to fromPos and comes back on at the faster rate for the pass.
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

			// The angle grows linearly from 0 to zang over time seconds.
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum/time) * zang);
			currentangle = transform.localEulerAngles.z;

			if(accum >= time){
				break;
			}

		}

		while(true){
			yield return new WaitForFixedUpdate();

			// The tilt returns five times faster than it went out.
			accum -= Time.fixedDeltaTime*5; 

			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp01(accum/time) * zang);
			lastangle = 0f;

			if(accum <= 0){
				break;
			}

		}


	}
	
	IEnumerator action_after_delay(float delay, IEnumerator action){
  			yield return new WaitForSeconds(delay);  
  			yield return StartCoroutine(action);
	}
    
    IEnumerator action_stomp(float xpos){
    	// Stomp
    	Vector3 stompingPos = startPos + new Vector3(xpos, 0,0);
    	yield return StartCoroutine(action_moveTo(stompingPos));  
    	shouldShoot = false;
    	// Rises 1 unit, drops 8 at triple speed, then returns; firing stays off the whole time.
    	yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,1,0), 0.4f)); 
  		yield return new WaitForSeconds(0.1f);	
  		yield return StartCoroutine(action_moveTo(stompingPos + new Vector3(0,-8,0), 3)); 
  		yield return new WaitForSeconds(0.5f);	
  		yield return StartCoroutine(action_moveTo(stompingPos));  
  		yield return new WaitForSeconds(0.5f);	
  		shouldShoot = true;
    }

 
}
