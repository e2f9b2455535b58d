using UnityEngine;

/// <summary>
/// Steers the player sideways: by tilt, or, when CarrotPrefs.ControlsSwitched, toward the half of
/// the screen held down. Firing and jumping come from GameControl's button targets.
/// </summary>
public class PlayerInputHandler : MonoBehaviour {
	public float speed = 10f;
	private bool interpretInput;
	private bool held;

	public void toggleInterpretInput(bool on) {
		interpretInput = on;
	}

	// Releases a held press; steering waits for a new one.
	public void tapsUp() {
		held = false;
	}

	void Update() {
		bool down = Input.GetMouseButton(0);
		bool pressed = Input.GetMouseButtonDown(0);
		Vector3 pointer = Input.mousePosition;
		if (Input.touches.Length > 0) {
			Touch touch = Input.touches[0];
			down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			pressed = touch.phase == TouchPhase.Began;
			pointer = touch.position;
		}
		if (pressed) held = true;
		if (!down) held = false;

		if (!interpretInput || GameControl.isGamePaused || GameControl.isCutScene) return;
		GameControl game = GetComponent<GameControl>();
		GameObject ply = game.playerInstance;
		if (ply == null || !ply.activeInHierarchy) return;

		float direction;
		if (CarrotPrefs.ControlsSwitched) {
			direction = 0;
			if (held) direction = pointer.x < Screen.width / 2f ? -1 : 1;
		} else {
			direction = Input.acceleration.x;
		}
		Rigidbody2D rigid = ply.GetComponent<Rigidbody2D>();
		rigid.velocity = new Vector2(direction * speed, rigid.velocity.y);

		LevelDescriptor level = game.currentLevelDescriptor;
		Vector3 p = ply.transform.localPosition;
		if (level.wrapHorizontalMovement && Mathf.Abs(p.x) > level.levelWidth)
			ply.transform.localPosition = new Vector3(p.x - Mathf.Sign(p.x) * 2 * level.levelWidth, p.y, p.z);
	}
}
