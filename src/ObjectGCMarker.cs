using UnityEngine;

/// <summary>
/// Set on every pooled object by ObjectPool.requestObject. Not serialized, so copies and templates
/// never carry a pool.
/// </summary>
public class ObjectGCMarker : MonoBehaviour {
	[System.NonSerialized]
	public ObjectPool parentPool;
}
