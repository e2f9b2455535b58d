using UnityEngine;

/// <summary>
/// While isEnabled, moves its coin toward the player. A coin going back to its pool is disabled,
/// which turns tracking off.
/// </summary>
public class MagnetPlayerTracker : MonoBehaviour {
	public bool isEnabled;
	public float speed = 20f;

	void FixedUpdate() {
		if (!isEnabled || GameControl.isGamePaused) return;
		GameObject ply = GameControl.Instance.playerInstance;
		if (ply == null || !ply.activeInHierarchy) return;

		Vector3 delta = ply.transform.position - transform.position;
		delta.z = 0;
		float step = speed * Time.fixedDeltaTime;
		if (delta.magnitude <= step) transform.position += delta;
		else transform.position += delta.normalized * step;
	}

	void OnDisable() {
		isEnabled = false;
	}
}
