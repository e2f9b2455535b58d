using UnityEngine;

/// <summary>
/// The player's trail: follows Player + Offset while IsFollowing.
/// </summary>
public class SmugaPlayera : MonoBehaviour {
	public GameObject Player;
	public bool IsFollowing;
	public Vector3 Offset;

	void LateUpdate() {
		if (IsFollowing) UpdatePosition(false);
	}

	public void UpdatePosition(bool force) {
		if (Player != null) transform.position = Player.transform.position + Offset;
	}
}
