using UnityEngine;

/// <summary>
/// Marks a template whose instances come from the pool of the ObjectPoolContainer on ptr.
/// </summary>
public class ObjectPoolPointer : MonoBehaviour {
	public GameObject ptr;
}
