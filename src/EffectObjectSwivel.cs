/*
 * Rocks the object about local Z as a sine of fixedTime, at most angleSwivel degrees each way,
 * while unpaused.
 */
using UnityEngine;

public class EffectObjectSwivel : MonoBehaviour {
	public float angleSwivel = 10f;
	public float speed = 10f;
	
	void Update () {
		if (!GameControl.isGamePaused) {
			transform.localEulerAngles = new Vector3 (0, 0, Mathf.Sin(Time.fixedTime * speed) * angleSwivel);
		}
	}
}
