using UnityEngine;

/// <summary>
/// Lifts the player at climbSpeed for jetpackDuration seconds. The timer lives on the player; a
/// repeat pickup restarts it.
/// </summary>
public class Jetpack : MonoBehaviour {
	public float jetpackDuration = 3f;
	public float climbSpeed = 15f;
	private float durationAccumulator;

	void OnPowerupPickup(MyPlayer ply) {
		Jetpack powerup = ply.gameObject.GetComponent<Jetpack>();
		if (powerup == null) powerup = ply.gameObject.AddComponent<Jetpack>();
		powerup.jetpackDuration = jetpackDuration;
		powerup.climbSpeed = climbSpeed;
		powerup.durationAccumulator = 0;
	}

	void OnPlayerFixedUpdate(MyPlayer ply) {
		durationAccumulator += Time.fixedDeltaTime;
		Rigidbody2D rigid = ply.GetComponent<Rigidbody2D>();
		if (rigid.velocity.y < climbSpeed) rigid.velocity = new Vector2(rigid.velocity.x, climbSpeed);
		if (durationAccumulator >= jetpackDuration) PurgePowerups(ply);
	}

	void PurgePowerups(MyPlayer ply) {
		Destroy(this);
	}
}
