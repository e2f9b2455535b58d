/*
 * Holds one serialized rectangle field, patchControll, with no behaviour.
 */
using UnityEngine;

public class SwipePathController : MonoBehaviour
{
	public Rect patchControll;
}
