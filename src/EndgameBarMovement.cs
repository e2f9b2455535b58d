using UnityEngine;

/// <summary>
/// Keeps the garbage bar distance units below followedObject and cleans whatever falls onto it.
/// The player touching it is handled by MyPlayer (revive).
/// </summary>
public class EndgameBarMovement : MonoBehaviour {
	public GameObject followedObject;
	public float distance = 12f;

	void LateUpdate() {
		if (followedObject == null) return;
		Vector3 p = transform.position;
		transform.position = new Vector3(p.x, followedObject.transform.position.y - distance, p.z);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") return;
		GameControl.clean(other.gameObject);
	}
}
