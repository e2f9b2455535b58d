using UnityEngine;

/// <summary>
/// Moves content so a list item sits at the top. It jumps at once, so it works while time is
/// stopped.
/// </summary>
public class ListScrollRect : MonoBehaviour {
	public enum ListAnchor { Beginning }

	public RectTransform content;
	public float itemHeight = 100;

	public void GoToListItem(int index) {
		ScrollToListItem(index, ListAnchor.Beginning, 0, 0);
	}

	public void ScrollToListItem(int index, ListAnchor anchor, float offset, float speed) {
		Vector3 p = content.localPosition;
		content.localPosition = new Vector3(p.x, index * itemHeight + offset, p.z);
	}
}
