using UnityEngine;

public class PlatformBehaviour : MonoBehaviour {
	/// <summary>
	/// True when the platform handles the landing itself; false leaves MyPlayer's default jump.
	/// </summary>
	public bool external_onPlayerLanding(MyPlayer ply) {
		return false;
	}
}
