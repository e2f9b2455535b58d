/*
 * Spins the object about local Y and/or Z at speed degrees per second of unpaused play; Awake can
 * randomise the direction and starting phase.
 */
using UnityEngine;

public class EffectObjectRotation : MonoBehaviour {
	public float speed = 1f;
	public bool rotateY = false;
	public bool rotateZ = false;
	public bool randomDirection = false;
	public bool randomAccumulator = false;
	private float accumulator = 0f;
	private float direction = 1f;
	
	void Awake () {
		direction = 1f;
		if (randomDirection) {
			if (Random.Range(0f, 100f)<50f) direction = -1f;
		}
		accumulator = 0f;
		if (randomAccumulator) {
			accumulator = Random.Range(0f, 360f);
		}
	 }
	
	/// <summary>
	/// Rerolls direction and phase by running Awake again.
	/// </summary>
	private void OnGC() {
		Awake();
	}
	
	void FixedUpdate () {
		if (!GameControl.isGamePaused) {
			Vector3 rot = transform.localEulerAngles;
			// Time only accumulates while unpaused, so a pause freezes the spin where it stopped.
			accumulator += Time.fixedDeltaTime;
			if (rotateY) {
				// E.g. 2.5 s at speed 180 gives 450 % 360 = 90, or -90 when direction is -1.
				rot.y = (accumulator * speed) % 360f * direction;
			}
			if (rotateZ) {
				rot.z = (accumulator * speed) % 360f * direction;
			}
			transform.localEulerAngles = rot;
		}
	}
}
