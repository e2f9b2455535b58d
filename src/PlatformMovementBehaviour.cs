using UnityEngine;

/// <summary>
/// Moves a platform around the point where it was placed. Circular: radius movementRange, phase
/// initialOffset in radians, movementSpeed radians per second (its sign is the direction).
/// </summary>
public class PlatformMovementBehaviour : MonoBehaviour {
	public enum MovementType { Circular }

	public MovementType movement;
	public float initialOffset;
	public float movementRange = 1f;
	public float movementSpeed = 1f;
	public bool randomOffset;
	public bool destroyComponentOnGC;
	private Vector3 centre;
	private float phase;

	// The placement is read on each activation, and again when the generator reports the spawn,
	// so a reused pooled platform takes its new place.
	void OnEnable() {
		begin();
	}

	void OnGeneratorSpawn(WorldGenerator gen) {
		begin();
	}

	void begin() {
		centre = transform.localPosition;
		phase = randomOffset ? Random.Range(0f, 2 * Mathf.PI) : 0;
	}

	void FixedUpdate() {
		if (GameControl.isGamePaused) return;
		phase += movementSpeed * Time.fixedDeltaTime;
		float angle = initialOffset + phase;
		if (movement == MovementType.Circular)
			transform.localPosition = centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * movementRange;
	}

	void OnGC() {
		if (destroyComponentOnGC) Destroy(this);
	}
}
