using UnityEngine;

/// <summary>
/// Makes the player invincible for shieldDuration seconds, showing shieldEffectPrefab on it if
/// one is set. The timer lives on the player; a repeat pickup restarts it.
/// </summary>
public class ShieldPowerup : MonoBehaviour {
	public float shieldDuration = 5f;
	public GameObject shieldEffectPrefab;
	private float durationAccumulator;
	private GameObject effect;

	void OnPowerupPickup(MyPlayer ply) {
		ShieldPowerup powerup = ply.gameObject.GetComponent<ShieldPowerup>();
		if (powerup == null) powerup = ply.gameObject.AddComponent<ShieldPowerup>();
		powerup.shieldDuration = shieldDuration;
		powerup.durationAccumulator = 0;
		if (powerup.effect == null && shieldEffectPrefab != null) {
			powerup.effect = Instantiate(shieldEffectPrefab);
			powerup.effect.transform.SetParent(ply.transform, false);
			powerup.effect.SetActive(true);
		}
		ply.invincible = true;
	}

	void OnPlayerFixedUpdate(MyPlayer ply) {
		durationAccumulator += Time.fixedDeltaTime;
		// Hit flashes and revive immunity clear the flag on their own timers, so it is set again
		// each step while the shield lasts.
		ply.invincible = true;
		if (durationAccumulator >= shieldDuration) PurgePowerups(ply);
	}

	public void PurgePowerups(MyPlayer ply) {
		ply.invincible = false;
		if (effect != null) Destroy(effect);
		Destroy(this);
	}
}
