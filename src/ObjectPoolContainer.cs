/*
 * Holds one ObjectPool on a scene object, the one ObjectPoolPointer.ptr names.
 */
using UnityEngine;

public class ObjectPoolContainer : MonoBehaviour {
	public ObjectPool pool = new ObjectPool();
}
