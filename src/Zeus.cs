/*
 * Boss enemy that, once spawned, runs an endless coroutine loop. Each pass picks a random entry of
 * BossActionList, starts the coroutine of that name and waits for it to finish before picking
 * again. The actions move the boss to a random point, fire one projectile, rain a burst of
 * projectiles or play a sound. Projectiles come from the ObjectPoolContainer on the same object.
 * facingRight and singleShoot carry state from movement and from the chosen attack into
 * spawnProjectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zeus : Enemy_Base {

    Vector3 startPos;

    string lastAction = "*no_action*";

    bool facingRight = true;
	bool shouldShoot = true;
	float shootROF = 1.5f;
    bool singleShoot = true;



    /// <summary>
    /// Entries are started by name with StartCoroutine, so each must exactly match a parameterless
    /// coroutine method in this class.
    /// </summary>
    static readonly string[] BossActionList = new string[] {
        "action_moveToRandPos",
		"action_shoot",
		"action_storm",
        "play_sound",
    };

    new void OnBossSpawn()
    {
        // Saved as the anchor for random moves and for action_moveToStartPos.
        startPos = transform.localPosition;
        StartCoroutine(BossQueueWatchdog());
        // Fills the pool with 5 objects before the first attack.
        GetComponent<ObjectPoolContainer>().pool.fillPool(5);
        takeDamage = true;
    }

    GameObject spawnProjectile(Vector3 pos) {
        GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
        // SetParent with false keeps these local values, so pos ends up relative to the
        // projectiles container.
        proj.transform.localPosition = pos;
        proj.transform.localEulerAngles = new Vector3(proj.transform.localRotation.x, proj.transform.localRotation.y, 90.0f);
        proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
        proj.SetActive(true);
        if (!singleShoot)
        {
            proj.transform.GetComponentInChildren<SpriteRenderer>().sortingOrder = 0;
        }
        else
        {
            // Single shots draw at sorting order 10 and storm projectiles at 0.
            proj.transform.GetComponentInChildren<SpriteRenderer>().sortingOrder = 10;
        }
        // Sent after the object is placed, parented and activated.
        proj.SendMessage("OnProjectileShot");
        return proj;
    }
	
	IEnumerator BossQueueWatchdog() {
        int watchdog = 0;
		while(true) {
            watchdog++;
			// Integer Random.Range excludes its maximum, so the index stays within the array.
			int rand = Random.Range(0, BossActionList.Length);
			// Rerolls when an action repeats, but after 100 rerolls in a row a repeat is accepted so
			// the loop cannot spin without ever yielding.
			if (BossActionList[rand] == lastAction && watchdog < 100 && BossActionList.Length > 1) continue;
			lastAction = BossActionList[rand];
			watchdog = 0;
			Debug.Log("Boss doing " + BossActionList[rand]);
			yield return StartCoroutine(BossActionList[rand]);
			// Ends the loop once the boss object has been destroyed.
			if (!gameObject) yield break;
		}
	}

    IEnumerator play_sound() {
        // With sfx off this finishes at once and the loop picks again with no pause.
        if (CarrotPrefs.isSfx)
        {
            int ID = Random.Range(17, 18);
            CarrotSoundManager.Instance.playSFX(ID);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator action_moveToStartPos()
    {
        yield return StartCoroutine(action_moveTo(startPos));
        yield return new WaitForSeconds(0.1f);
    }

	IEnumerator action_moveTo(Vector3 position, float speedMulti = 1.0f, bool delayAfterFinished = true) {
		while(true) {
			yield return new WaitForFixedUpdate();
            // Moves at most 7 units per second times speedMulti, e.g. 0.14 units per step with a
            // 0.02 s fixed step and speedMulti 1.
            Vector3 newpos = Vector3.MoveTowards(transform.localPosition, position, 7.0f * Time.fixedDeltaTime * speedMulti);
			// While paused the step is computed but not applied, so the loop just keeps waiting.
			if (!GameControl.isGamePaused) {
                transform.localPosition = newpos;
			}
            // Arrival means a squared distance of 1e-8 or less, which is a distance of 0.0001.
            if ((transform.localPosition - position).sqrMagnitude <= 0.00000001) break;
            // A positive x difference means the target lies to the left. The sprite flips by
            // negating scale x whenever the target side disagrees with facingRight.
            if (((transform.localPosition - position).x > 0 && facingRight) || ((transform.localPosition - position).x < 0 && !facingRight))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                facingRight = !facingRight;
            }
		}
		if (delayAfterFinished) yield return new WaitForSeconds(0.01f);
	}

    IEnumerator action_moveToRandPos()
    {
        // The target x lies within 90 percent of the level width on either side of the start, one
        // unit above it; a width of 10 gives offsets from -9 to 9.
        Vector3 rand = startPos + new Vector3(GameControl.Instance.currentLevelDescriptor.levelWidth * Random.Range(-0.9f, 0.9f), 1, 0);
        yield return StartCoroutine(action_moveTo(rand));
    }

    IEnumerator action_after_delay(float delay, IEnumerator action) {
        yield return new WaitForSeconds(delay);
        yield return StartCoroutine(action);  
    }

    IEnumerator action_shoot() {
        if (CarrotPrefs.isSfx) {
            CarrotSoundManager.Instance.playSFX(16);
        }
        // The sound above plays even when the attack itself is skipped.
        if (!GameControl.isGameOver && HP > 0)
        {
            singleShoot = true;
            GetComponent<Animator>().Play("ZeusAnimation", -1, 0);
            // The projectile appears 0.433 s into the animation, 1.3 units to the facing side and
            // 0.35 below; with the final wait one shot takes about 0.93 s.
            yield return new WaitForSeconds(0.433f);
            spawnProjectile(transform.localPosition + new Vector3((facingRight ? 1.3f : -1.3f), -0.35f, 0.0f));
            yield return new WaitForSeconds(0.500f);
        }
	}
    
    IEnumerator action_storm()
    {
        if (CarrotPrefs.isSfx) 
        {
            CarrotSoundManager.Instance.playSFX(18);
        }
        if (!GameControl.isGameOver && HP > 0)
        {
            singleShoot = false;
            float sprWidth = GetComponent<BoxCollider2D>().bounds.size.x;
            float sprHeight = GetComponent<BoxCollider2D>().bounds.size.y;
            // Thirty projectiles appear along the collider's bottom edge at random x within its
            // width, 0.15 s apart, for 4.5 s of rain followed by a 2 s pause.
            for (int i = 0; i < 30; i++)
            {
                spawnProjectile(new Vector3(transform.localPosition.x + Random.Range(-sprWidth / 2.0f, sprWidth / 2.0f), transform.localPosition.y - (sprHeight / 2.0f), transform.localPosition.z));
                yield return new WaitForSeconds(0.15f);
            }
            yield return new WaitForSeconds(2f);
        }
	}
}
