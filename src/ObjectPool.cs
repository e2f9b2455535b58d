using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out inactive copies of template, reusing retired ones first. Retiring only deactivates;
/// pooled objects get no OnGC.
/// </summary>
[System.Serializable]
public class ObjectPool {
	public GameObject template;
	[System.NonSerialized]
	private List<GameObject> retired;

	public GameObject requestObject() {
		if (retired == null) retired = new List<GameObject>();
		GameObject obj = null;
		// Copies destroyed with an earlier scene are skipped.
		while (obj == null && retired.Count > 0) {
			obj = retired[retired.Count - 1];
			retired.RemoveAt(retired.Count - 1);
		}
		if (obj == null) obj = createObject();

		ObjectGCMarker marker = obj.GetComponent<ObjectGCMarker>();
		if (marker == null) marker = obj.AddComponent<ObjectGCMarker>();
		marker.parentPool = this;
		return obj;
	}

	public void fillPool(int count) {
		if (retired == null) retired = new List<GameObject>();
		for (int i = 0; i < count; i++) {
			retired.Add(createObject());
		}
	}

	public void retireObject(GameObject obj) {
		if (obj == null) return;
		if (retired == null) retired = new List<GameObject>();
		// A stomp and a shot can clean the same object twice in one frame.
		if (retired.Contains(obj)) return;
		obj.SetActive(false);
		retired.Add(obj);
	}

	GameObject createObject() {
		GameObject obj = Object.Instantiate(template);
		obj.SetActive(false);
		return obj;
	}
}
