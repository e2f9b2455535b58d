using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The high-score list: one row per CarrotPrefs.HighScores entry, read again each time, since
/// the list object is replaced when scores change.
/// </summary>
public class CarrotClickableItemsFiller : MonoBehaviour {
	public ListScrollRect listScrollRect;
	public GameObject itemTemplate;
	private List<GameObject> rows = new List<GameObject>();

	void OnEnable() {
		fill(-1);
	}

	public void External_OnListItemClicked(int index) {
		fill(index);
	}

	void fill(int selected) {
		List<CarrotPrefs.HighScoreItem> scores = CarrotPrefs.HighScores;
		// Rows are reused; those beyond the list are hidden.
		for (int i = 0; i < scores.Count || i < rows.Count; i++) {
			if (i == rows.Count) {
				GameObject row = Instantiate(itemTemplate);
				row.transform.SetParent(transform, false);
				row.transform.localPosition = new Vector3(0, -i * listScrollRect.itemHeight, 0);
				rows.Add(row);
			}
			rows[i].SetActive(i < scores.Count);
			if (i < scores.Count) {
				Text text = rows[i].GetComponent<Text>();
				text.text = (i + 1) + ". " + scores[i].name + " " + scores[i].score;
				text.color = i == selected ? Color.yellow : Color.white;
			}
		}
	}
}
