/*
 * Drives the player body: Rigidbody2D jumps, trigger reactions to coins, enemies, bosses,
 * projectiles, mines, power-ups, the end marker and platforms, and pausing and resuming of
 * physics. Damage paths lower _HP, report it through GameControl.updateLives and run HitAnimation,
 * which keeps the player invincible while it flashes the skin and weapon materials between two
 * shaders. Awake must run before whiteSprite or normalSprite, because it loads the shaders they
 * assign, and Start caches the container that coin effects are parented under. Landing on a
 * platform from above either lets PlatformBehaviour handle it or triggers an automatic bounce
 * jump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody2D))]
public class MyPlayer: MonoBehaviour
{
	
	public bool constantJumping = true;
	public bool isCanShoot = true;
	public bool isMoving = true;
	Rigidbody2D rigid;
	public SkinDescriptor currentSkin;
	public WeaponDescriptor currentWeapon;
	private const bool PLAYER_FIXED_JUMP_BEHAVIOUR = true;
	public Material myWeaponMaterial;
	public Material mySkinMaterial;
	[HideInInspector]
	public Shader shaderAlphaBlend;
	[HideInInspector]
	public Shader shaderSpritesDefault;
	/// <summary>
	/// Remaining lives; each damaging hit subtracts one and pushes the new value to
	/// GameControl.updateLives.
	/// </summary>
	public int _HP;
	public bool invincible;
	[HideInInspector]
	public bool reachedEnd;
	[HideInInspector]
	public static bool bossFightSignal = false;

	Transform gameWorld_Platforms;
    /// <summary>
    /// Velocity saved by OnPauseGame so that OnResumeGame can reapply it as an impulse.
    /// </summary>
    Vector2 pause_vel;

	void Awake ()
	{
		rigid = GetComponent<Rigidbody2D> ();
		shaderSpritesDefault = Shader.Find ("Sprites/Default");
		shaderAlphaBlend = Shader.Find ("Particles/Alpha Blended");
	}
	// Use this for initialization
	void Start ()
	{
		gameWorld_Platforms = GameControl.Instance.GameWorld_Platforms.transform;
	}
	
	/// <summary>
	/// Three flashes of 0.15 s faded and 0.05 s normal, 0.6 s in all; StartCoroutine runs
	/// MakeMeImmortal up to its first yield at once, so invincible is already true before the first
	/// flash.
	/// </summary>
	public IEnumerator HitAnimation ()
	{
        StartCoroutine(MakeMeImmortal (true));
		for (int i = 0; i < 3; i++) {
			whiteSprite ();
			yield return new WaitForSeconds (0.15f);
			
			normalSprite ();
			yield return new WaitForSeconds (0.05f);
		}
        StartCoroutine(MakeMeImmortal(false));
    }
	
	/// <summary>
	/// Switches both materials to Sprites/Default, white at alpha 0.2, for the faded hit look.
	/// </summary>
	public void whiteSprite ()
	{
		myWeaponMaterial.shader = shaderSpritesDefault;
		mySkinMaterial.shader = shaderSpritesDefault;
		
		mySkinMaterial.color = new Vector4 (1.0f, 1.0f, 1.0f, 0.2f);
		myWeaponMaterial.color = new Vector4 (1.0f, 1.0f, 1.0f, 0.2f);
	}
	
	public void normalSprite ()
	{
		myWeaponMaterial.shader = shaderAlphaBlend;
		mySkinMaterial.shader = shaderAlphaBlend;
		
		mySkinMaterial.color = Color.white;
		myWeaponMaterial.color = Color.white;
	}
	
	/// <summary>
	/// When true, turns off physics between layer 11 and layers 0 to 15 and spins the player 180
	/// degrees over one second, the direction picked by the sign of localScale.x (a zero scale
	/// spins nothing); when false, turns collisions back on and sets the rotation with a
	/// zero-length tween.
	/// </summary>
	public void IgnoreCollision (bool isColision)
	{
		for (int i = 0; i < 16; i++) {
			Physics2D.IgnoreLayerCollision (11, i, isColision);
		}

		if (isColision) {
			if (gameObject.transform.localScale.x > 0f) {
				gameObject.transform.DOLocalRotate (new Vector3 (1f, 1f, -180f), 1f, RotateMode.FastBeyond360);
			}
			if (gameObject.transform.localScale.x < 0f) {
				gameObject.transform.DOLocalRotate (new Vector3 (1f, 1f, 180f), 1f, RotateMode.Fast);  
			}
		} else {
			gameObject.transform.DOLocalRotate (new Vector3 (1f, 1f, 1f), 0f, RotateMode.Fast);
		}

	}

    public static void addExpEnemy(int enemyXP)
    {
        // Read-modify-write of the temporary XP total held by XPController.
        XPController.setTmpXP(XPController.getTmpXP()+enemyXP);
    }
    
	void OnTriggerEnter2D (Collider2D col)
	{
		switch (col.gameObject.tag) {
		case "COIN":		
			MyCoin coin = col.gameObject.GetComponent<MyCoin> ();

			//add skin multuplier!
			var coinAmount = coin.coinValue * MyCoin.coinCollectionMultiplier * currentSkin.coinsMultiplier;
			// Example: coinValue 1, collection multiplier 2 and skin multiplier 3 give 6 coins.
			GameControl.Instance.external_coinPickup (coinAmount);		
			MissionControl.Event ("CoinPickup");

			// The effect is spawned before clean, since it reads the coin's position.
			coin.OnPlayerCoinPickup (gameWorld_Platforms);

			GameControl.clean (col.gameObject);

			Vector3 pos = GameControl.Instance.playerInstance.transform.localPosition;
			// The pickup bounce is given only below the level height, so coins near the top do not
			// lift the player further.
			if (pos.y < GameControl.Instance.currentLevelDescriptor.levelHeight) {
				jump (0.95f);
			}
			if (CarrotPrefs.isSfx) {
				CarrotSoundManager.Instance.playSFX(0);
			}
            
			break;
		case "ENEMY":
			Vector2 currVelocity = GetComponent<Rigidbody2D>().velocity;
			bool stomped = false;
			if (currVelocity.y <= 0) {
				Vector3 delta = col.gameObject.transform.localPosition - transform.localPosition;
				// A stomp needs the player falling or still and the enemy within about 53 degrees
				// of straight down (dot product with down of at least 0.6).
				stomped = Vector3.Dot (delta.normalized, Vector3.down) >= 0.6f;
			}
			if (!stomped && !invincible) {
				if (CarrotPrefs.isSfx) {
					CarrotSoundManager.Instance.playSFX(22);
				}
				_HP -= 1;
				GameControl.updateLives (_HP);
				// With no lives left the player stops colliding and spins, and the method returns
				// before the enemy is destroyed or the bounce jump.
				if (_HP < 1) {
					normalSprite ();
					IgnoreCollision (true);
					return;
				}
				StartCoroutine (HitAnimation ());
			}

			// Both stomps and survived hits bounce the player and destroy the enemy.
			jump (1.0f);
			col.gameObject.GetComponent<EnemyBehaviour> ().OnDestroyEnemy ();
			GameControl.clean (col.gameObject);
			break;
		case "BOSS":   
			// Bosses have no stomp check: any touch hurts unless invincible, and losing the last
			// life asks GameControl for a revive.
			if (!invincible) {
				if (CarrotPrefs.isSfx) {
					CarrotSoundManager.Instance.playSFX(22);
				}
				_HP -= 1;
				GameControl.updateLives (_HP);
				StartCoroutine (HitAnimation ());
				if (_HP < 1) {
					
					normalSprite ();
					GameControl.Instance.external_signalRevive ();
				}
			}
			break;
		case "POWERUP":
			if (CarrotPrefs.isSfx) {
				CarrotSoundManager.Instance.playSFX(3);
			}
			col.gameObject.SendMessage ("OnPowerupPickup", this);

			jump (1.4f);
			GameControl.clean (col.gameObject);
			break;
		case "ENEMY_PROJECTILE":
			if (!invincible) {
				if (CarrotPrefs.isSfx) {
					CarrotSoundManager.Instance.playSFX(22);
				}
				_HP -= 1;
				GameControl.updateLives (_HP);
				StartCoroutine (HitAnimation ());
				if (_HP < 1) {
					normalSprite ();
					GameControl.Instance.external_signalRevive ();
				}
			}
			break;
        case "MINE":
            if (!invincible)
            {
                if (CarrotPrefs.isSfx)
                {
                    CarrotSoundManager.Instance.playSFX(22);
                }
                _HP -= 1;
                GameControl.updateLives(_HP);
                StartCoroutine(HitAnimation());
                if (_HP < 1)
                {
                    normalSprite();

                    // During a boss fight a mine death leads to revive, otherwise straight to game
                    // over.
                    if (bossFightSignal) {
                        GameControl.Instance.external_signalRevive();
                    } else {
                        GameControl.Instance.external_signalGameOver();
                    }
                }
            }
            break;
          
		case "End":
			reachedEnd = true;
			GameControl.Instance.purgePlayerPowerups ();
			break;
          
		default:
			// Any other tag counts as a platform, landed on only while falling and with the object
			// within about 78 degrees of straight down (dot product above 0.2).
			if (rigid.velocity.y <= 0.0f) {
				if (Vector3.Dot ((col.gameObject.transform.localPosition - transform.localPosition).normalized, Vector3.down) > 0.2f) {
					//Bounce if extradistory is already falling and
					//if player is above platform
					if (CarrotPrefs.isSfx) {
						CarrotSoundManager.Instance.playSFX(4);
					}                                                                   

					// A point 0.15 units above the platform is mapped to viewport space; if it
					// lies below the screen bottom (y below 0) the landing is ignored.
					Vector3 viewportPoint = GameControl.Instance.camera.gameObject.GetComponent<Camera> ().WorldToViewportPoint (col.gameObject.transform.localPosition + new Vector3 (0, 0.15f, 0));
					if (viewportPoint.y < 0) {
						break;
					}
					// A PlatformBehaviour returning true takes over the landing, and the default
					// bounce is skipped.
					if (col.gameObject.GetComponent<PlatformBehaviour> () && col.gameObject.GetComponent<PlatformBehaviour> ().external_onPlayerLanding (this)) {   
						isMoving = true;  
						return;       
					} else {
						//high jum sequence:
						if (constantJumping) {
							// Bounce height scales with the skin's jumpMultiplier; a
							// BouncingPlatform is flagged to bounce and its temp counter raised by
							// 2.
							jump (0.9f * currentSkin.jumpMultiplier);

							if (col.gameObject.transform.GetComponent<BouncingPlatform> () != null) {
								col.gameObject.transform.GetComponent<BouncingPlatform> ().isBounce = true;
								col.gameObject.transform.GetComponent<BouncingPlatform> ().temp += 2;
							}
						} else {
							// Without constant jumping the platform becomes solid so the player
							// can stand on it.
							col.gameObject.GetComponent<Collider2D> ().isTrigger = false;
							isMoving = true;
						}
					}
				}

			}
			break;
		}

	}
	
	void OnCollisionEnter2D (Collision2D col)
	{
		switch (col.gameObject.tag) {
		case "ENDGAMEBAR":
			// Touching the bottom bar asks GameControl for a revive.
			GameControl.Instance.external_signalRevive ();
			break;
		}
	}    

	public void OnPauseGame ()
	{
        pause_vel = GetComponent<Rigidbody2D>().velocity;
		// Kinematic stops physics from moving the body until OnResumeGame.
		GetComponent<Rigidbody2D> ().isKinematic = true;
		isCanShoot = false;

	}

	public void OnResumeGame ()
	{
		GetComponent<Rigidbody2D> ().isKinematic = false;
        // Velocity times mass as an impulse adds a velocity change equal to the speed saved at
        // pause.
        GetComponent<Rigidbody2D>().AddForce(pause_vel * GetComponent<Rigidbody2D>().mass,ForceMode2D.Impulse);
        isCanShoot = true;

	}

	/// <summary>
	/// Example: powerMulti 1 means an impulse of 16; if vertical velocity is already above 16 the
	/// jump is skipped unless forceSpeed is set, and otherwise vertical velocity is zeroed first so
	/// falling speed does not eat into the jump.
	/// </summary>
	public void jump (float powerMulti, bool forceSpeed = false)
	{
		if (!forceSpeed) {
			if (rigid.velocity.y > (powerMulti * 16f))
				return;
		}
		
		// Lets other components on this object react to every jump that actually happens.
		SendMessage ("OnPlayerJump", this, SendMessageOptions.DontRequireReceiver);
		rigid.velocity = new Vector2 (rigid.velocity.x, 0.0f);
		rigid.AddForce (new Vector2 (0.0f, powerMulti * 16f), ForceMode2D.Impulse);
	}
	
	void FixedUpdate ()
	{
		// Forwards each physics step to other components as OnPlayerFixedUpdate unless the game is
		// paused.
		if (!GameControl.isGamePaused)
			SendMessage ("OnPlayerFixedUpdate", this, SendMessageOptions.DontRequireReceiver);
	}

	public void setGravityScale (float scale)
	{

		GetComponent<Rigidbody2D> ().gravityScale = scale;
	}

	public float getGravityScale ()
	{

		return(GetComponent<Rigidbody2D> ().gravityScale);
	}

	/// <summary>
	/// The flag changes on the first step, before the single yield.
	/// </summary>
	public IEnumerator MakeMeImmortal (bool isImmortal)
	{
		invincible = isImmortal;

        yield return false;
	}

	/// <summary>
	/// Keeps the player invincible for the given seconds; an inactive object cannot start
	/// coroutines, so the reset then steps the enumerator directly with MoveNext, and if the object
	/// starts out inactive the flag is never set to true.
	/// </summary>
	public IEnumerator ImmortalTime (float time)
	{		
		if (gameObject.activeInHierarchy) {
            yield return StartCoroutine(MakeMeImmortal(true));
		}
		yield return new WaitForSeconds (time);
		if (gameObject.activeInHierarchy) {
            yield return StartCoroutine(MakeMeImmortal(false));
		} else {
            MakeMeImmortal(false).MoveNext();
		}
	}


}
