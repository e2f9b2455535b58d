/*
 * Shared enemy behaviour. It keeps current HP, takes damage through OnDamageDealt, flashes white
 * on each hit, and grants coins, points and gems once on death. For bosses it then shakes the
 * object, sets off pooled explosions, ends the level and destroys it. Subclasses must set
 * takeDamage to true, or kills are never processed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Enemy_Base : MonoBehaviour {

	// バトルの結果に与えるPOINT値
	public int points;
	public int coins;
	public int gems;

	// Number of hp points
	public int HP = 1;
	public int XP = 100;
	
	/// <summary>
	/// Current hit points, copied from HP in Awake. HP stays as the maximum for the boss bar.
	/// </summary>
	[HideInInspector]
	public int _HP = 1;
	/// <summary>
	/// Death handling runs only while this is true. It is cleared on the first kill, so rewards
	/// come once even though later hits keep lowering _HP.
	/// </summary>
	[HideInInspector]
	public bool takeDamage = false;
	
	public bool isBoss = false;
	public bool isInvincible = false;
	
	[HideInInspector]
	public Renderer myRenderer;
	[HideInInspector]
	public Shader shaderGUItext;
	[HideInInspector]
	public Shader shaderSpritesDefault;

	public ObjectPoolContainer BossExplosionEffect;
	public float explodeXoffset;
	public float explodeYoffset;
	public float explodeDispersionX;
	public float explodeDispersionY;

	[TooltipAttribute("Czy boss ma wydawac dzwiek przy otrzymaniu dmg")]
	public bool voiceOnHit = true;
	[HideInInspector]
	public AudioSource bossSound;
	bool hitSoundPlaying = false;

	public int explosionNum = 6;

	/// <summary>
	/// The enemy's own value plus the current skin's bonus for bosses or normal enemies.
	/// </summary>
	public void addPoints4Kill() {
		int points2add;

		if (isBoss)
			points2add = GameControl.Instance.myPlayer.currentSkin.Points4boss;
		else
			points2add = GameControl.Instance.myPlayer.currentSkin.Points4enemy;

		CarrotPrefs.PointsAmount += (points + points2add);
	}

	public void addCoins4Kill() {
		int coins2add;

		if (isBoss)
			coins2add = GameControl.Instance.myPlayer.currentSkin.Coins4boss;
		else
			coins2add = GameControl.Instance.myPlayer.currentSkin.Coins4enemy;

		GameControl.Instance.coinsAmount += (coins + coins2add);
	} 

	public void addGems4Kill() {
		CarrotPrefs.GemsAmout += (gems);
	} 

	// Use this for initialization
	void Awake () {
		_HP = HP;
		// Prefers a SpriteRenderer and falls back to a SkinnedMeshRenderer; the flash code swaps
		// between the two shaders found here.
		myRenderer = gameObject.GetComponent<SpriteRenderer>();
		if (myRenderer == null)
			myRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
		shaderSpritesDefault = Shader.Find("Sprites/Default");
		shaderGUItext = Shader.Find("GUI/Text Shader");

		// bossSound is set only when voiceOnHit is on and an AudioSource exists. Otherwise
		// playSound does nothing.
		if (voiceOnHit)
		if (GetComponent<AudioSource>() != null) 
			bossSound = GetComponent<AudioSource>();
	}

	protected virtual void Start() {
		GameControl.updateBossHP(HP, _HP);
	}

	public virtual void KillTweens() {}

	// mruganie na bialo
	public IEnumerator HitAnimation() {
		// Two white flashes of 0.15 s each, about 0.6 s in all.
		for(int i=0; i<2; i++) {
			whiteSprite();
			yield return new WaitForSeconds(0.15f);
			normalSprite();
			yield return new WaitForSeconds(0.15f);
		}
	}

	public IEnumerator playSound() {//moja zmiana
		// The hitSoundPlaying flag stops a second hit sound from starting before the current clip
		// has finished.
		if (bossSound != null && !hitSoundPlaying) {
			hitSoundPlaying = true;
			bossSound.Play();
			yield return new WaitForSeconds(bossSound.clip.length);
			hitSoundPlaying = false;
		}
	}

	public void whiteSprite() {
		if (CarrotPrefs.isSfx)
			StartCoroutine(playSound());

		// The text shader draws the sprite's shape in its vertex colour, so setting the colour to
		// white shows a flat white silhouette.
		myRenderer.material.shader = shaderGUItext;
		if (myRenderer is SpriteRenderer)
			(myRenderer as SpriteRenderer).color = Color.white;
	}
	
	public void normalSprite() {
		myRenderer.material.shader = shaderSpritesDefault;
		if (myRenderer is SpriteRenderer)
			(myRenderer as SpriteRenderer).color = Color.white;
	}

	/// <summary>
	/// Spawns one pooled explosion around center, offset at random within the dispersion ranges. It
	/// puts the explosion at z -1 with sorting order 10 so it draws in front, and does nothing when
	/// no effect pool is set.
	/// </summary>
	public void OnDestroyBoss(Vector3 center) {
		//explode!
		GameObject boom;
		Vector3 pos;

		if (BossExplosionEffect != null) {
			if (CarrotPrefs.isSfx)
				CarrotSoundManager.Instance.playSFX(1);

			boom = BossExplosionEffect.pool.requestObject();
			boom.transform.SetParent(GameControl.Instance.GameWorld_Platforms.transform, false);
			boom.layer = 14; 
			pos = center;

			pos.x += UnityEngine.Random.Range(-explodeDispersionX, explodeDispersionX);
			pos.y += UnityEngine.Random.Range(-explodeDispersionY, explodeDispersionY);
			pos.z = -1.0f;

			boom.transform.localPosition = pos;
			boom.GetComponent<Renderer>().sortingOrder = 10;
			boom.SetActive(true);

			boom.SendMessage("OnProjectileShot");
		}
	}

	void OnDamageDealt() {
		if (isInvincible) return;
		// Damage per hit is weapon damage times the skin multiplier. The flash and the bar update
		// happen on every hit, even after death.
		_HP -= GameControl.Instance.currentWeaponDescriptor.weaponDamage * GameControl.Instance.myPlayer.currentSkin.damageMultiplier;
		StartCoroutine(HitAnimation());
		GameControl.updateBossHP(HP, _HP);

		if (_HP < 1 && takeDamage) {
			// Returning here leaves takeDamage true, so a later hit can still grant rewards if
			// game over is cleared.
			if (GameControl.isGameOver) return;
			takeDamage = false;

			addCoins4Kill();
			addPoints4Kill();

			// Gems are granted only while the level is not yet marked finished.
			if (!CarrotPrefs.GetIsFinished(GameControl.Instance.requestLevelName))
				addGems4Kill();

			if (isBoss) {
				MissionControl.Event("BossDefeated");
				MyPlayer.addExpEnemy(XP);
				GameControl.Instance.msg_GamePause(false);

				StartCoroutine(anim_shake());
			}
		}
	}

	/// <summary>
	/// Shakes the object ±0.4 units along x for just over 2 s. It then fires explosionNum
	/// explosions 0.3 s apart (6 by default, about 1.8 s) with no shaking, unpauses, clears enemy
	/// projectiles, signals the level end and destroys the object.
	/// </summary>
	IEnumerator anim_shake() {
		Vector3 center = transform.localPosition;
		float timestart = Time.fixedTime;

		while (true) {
			yield return new WaitForFixedUpdate();

			Vector3 shakePos = center;
			shakePos.x += Mathf.Sin(Time.fixedTime*50.0f) * 0.4f;
			transform.localPosition = shakePos;

			if (Time.fixedTime - timestart > 2.0f) {
				center += new Vector3(explodeXoffset, explodeYoffset, 0);

				int i = 0;
					while (i < explosionNum) {
						OnDestroyBoss(center);
						yield return new WaitForSeconds (0.3f);
						i++;
					}

				GameControl.isGamePaused = false;

				GameControl.Instance.removeAllEnemyProjectiles();
				GameControl.Instance.external_signalLevelFinished(false);
				KillTweens();

				Destroy(gameObject);
				yield break;
			}
		}
	}

}
