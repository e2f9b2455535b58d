using UnityEngine;

/// <summary>
/// Moves a projectile along movementDirection at movementSpeed units per second. Player bullets
/// damage ENEMY and BOSS objects; every projectile is cleaned once it has left the view.
/// </summary>
public class SimpleProjectileController : MonoBehaviour {
	public Vector2 movementDirection = new Vector2(0, -1);
	public float movementSpeed = 5f;
	public bool isPlayerProjectile;
	private Vector2 defaultDirection;

	void Awake() {
		defaultDirection = movementDirection;
	}

	// Pooled shots keep their last direction, so each shot starts from the template's; the
	// shooter overrides it afterwards. The speed is set before the message and is kept.
	void OnProjectileShot() {
		movementDirection = defaultDirection;
	}

	void FixedUpdate() {
		if (GameControl.isGamePaused) return;
		transform.position += (Vector3)(movementDirection * movementSpeed * Time.fixedDeltaTime);

		// Only the sides it is moving toward count, so a shot from above the view can still fly in.
		Vector3 view = GameControl.Instance.camera.WorldToViewportPoint(transform.position);
		if ((view.y < -0.2f && movementDirection.y <= 0) || (view.y > 1.2f && movementDirection.y >= 0)
			|| (view.x < -0.2f && movementDirection.x < 0) || (view.x > 1.2f && movementDirection.x > 0))
			GameControl.clean(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (!isPlayerProjectile || !gameObject.activeInHierarchy) return;
		if (other.gameObject.tag == "ENEMY" || other.gameObject.tag == "BOSS") {
			other.gameObject.SendMessage("OnDamageDealt");
			GameControl.clean(gameObject);
		}
	}
}
