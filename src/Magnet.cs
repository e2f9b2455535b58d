using UnityEngine;

/// <summary>
/// For magnetDuration seconds, coins within magnetRadius of the player start flying to it. The
/// timer lives on the player; a repeat pickup restarts it.
/// </summary>
public class Magnet : MonoBehaviour {
	public float magnetDuration = 5f;
	public float magnetRadius = 4f;
	private float durationAccumulator;

	void OnPowerupPickup(MyPlayer ply) {
		Magnet powerup = ply.gameObject.GetComponent<Magnet>();
		if (powerup == null) powerup = ply.gameObject.AddComponent<Magnet>();
		powerup.magnetDuration = magnetDuration;
		powerup.magnetRadius = magnetRadius;
		powerup.durationAccumulator = 0;
	}

	void OnPlayerFixedUpdate(MyPlayer ply) {
		durationAccumulator += Time.fixedDeltaTime;
		foreach (GameObject coin in GameObject.FindGameObjectsWithTag("COIN")) {
			Vector3 delta = coin.transform.position - ply.transform.position;
			delta.z = 0;
			if (delta.magnitude > magnetRadius) continue;
			MagnetPlayerTracker tracker = coin.GetComponent<MagnetPlayerTracker>();
			if (tracker == null) tracker = coin.AddComponent<MagnetPlayerTracker>();
			tracker.isEnabled = true;
		}
		if (durationAccumulator >= magnetDuration) PurgePowerups(ply);
	}

	// Coins already caught keep flying until they are picked up or cleaned.
	public void PurgePowerups(MyPlayer ply) {
		Destroy(this);
	}
}
