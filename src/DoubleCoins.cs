using UnityEngine;

/// <summary>
/// Doubles every coin for doublecoinsDuration seconds. The timer lives on the player; a repeat
/// pickup restarts it.
/// </summary>
public class DoubleCoins : MonoBehaviour {
	public float doublecoinsDuration = 5f;
	private float durationAccumulator;
	private bool applied;

	void OnPowerupPickup(MyPlayer ply) {
		DoubleCoins powerup = ply.gameObject.GetComponent<DoubleCoins>();
		if (powerup == null) powerup = ply.gameObject.AddComponent<DoubleCoins>();
		powerup.doublecoinsDuration = doublecoinsDuration;
		powerup.durationAccumulator = 0;
		powerup.applied = true;
		MyCoin.coinCollectionMultiplier = 2;
	}

	void OnPlayerFixedUpdate(MyPlayer ply) {
		durationAccumulator += Time.fixedDeltaTime;
		if (durationAccumulator >= doublecoinsDuration) PurgePowerups(ply);
	}

	public void PurgePowerups(MyPlayer ply) {
		MyCoin.coinCollectionMultiplier = 1;
		Destroy(this);
	}

	// The multiplier is static and outlives the scene, so the player's copy also resets it when
	// the run is left without a purge.
	void OnDestroy() {
		if (applied) MyCoin.coinCollectionMultiplier = 1;
	}
}
