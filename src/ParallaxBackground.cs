using UnityEngine;

/// <summary>
/// Backdrop on the camera that slides down by levelShift units over the whole level progress.
/// </summary>
public class ParallaxBackground : MonoBehaviour {
	public float levelShift = 10f;
	private Vector3 basePosition;
	private bool initialized;

	public void initializeForLevelPercent(float percent) {
		if (!initialized) basePosition = transform.localPosition;
		initialized = true;
		place(percent);
	}

	void LateUpdate() {
		// Templates are never initialized, so they stay where they are.
		if (initialized) place(GameControl.Instance.progressPercent);
	}

	void place(float percent) {
		transform.localPosition = basePosition - new Vector3(0, percent * levelShift, 0);
	}
}
