using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's playing animation blends by name and plays them on an Animator when the
/// player has one. Works on an inactive player too.
/// </summary>
public class PlayerAnimator : MonoBehaviour {
	public List<string> playing = new List<string>();

	public void PlayBlend(string blendName) {
		if (!playing.Contains(blendName)) playing.Add(blendName);
		Animator animator = GetComponent<Animator>();
		if (animator != null) animator.Play(blendName, 0, 0);
	}

	public void StopBlend(string blendName) {
		playing.Remove(blendName);
	}

	// The climb blend runs from spawn, the jump blend starts again on every jump.
	void OnPlayerSpawnPostprocess() {
		PlayBlend("GravTrail");
	}

	void OnPlayerJump(MyPlayer ply) {
		PlayBlend("GravTrailJump");
	}
}
