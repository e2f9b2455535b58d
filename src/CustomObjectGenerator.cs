/*
 * Places this object's children, or objects drawn from the pools their pointers name, at a given X
 * and the world generator's current height, then can raise currentY by a scaled gap.
 */
using UnityEngine;

public class CustomObjectGenerator : MonoBehaviour {
	[Tooltip("Should X be mirrored? If it's near 0 then a random side will be chosen")]
	public bool mirrorX;

	[Tooltip("Instead of duplicating items use a pool (children must have a Pool Pointer)")]
	public bool usePools;
	[Tooltip("Should the world generator generate new objects above the contents of this generator?")]
	public bool offsetYByContentSize = true;
	[Tooltip("If offsetYByContentSize, then what would be the default gapHeight multiplier for the offset?")]
	public float objectGapHeightMulti=1;

	//generate objects on given random element, using given X as absolute offset
	public void generatorStep(WorldGenerator gen, LevelDescriptor.RandomElementDescriptor desc, float candidateX) {
		// Mirroring only flips the side, so -3 becomes 3.
		if(mirrorX) candidateX *=-1;

		if(Mathf.Abs(candidateX) > gen.settings.levelWidth) {
			//object overflowing, change it's position
			Debug.Log("Out of bounds at " + candidateX);
			// Pulls an overflowing X back toward the centre by at least the overflow and
			// objectMinimumXDisplace, at most objectMaximumXDisplace; e.g. width 10, X 12, min 1,
			// max 4 give a shift of 2 to 4, so X ends between 8 and 10.
			candidateX += -Mathf.Sign(candidateX) * Random.Range(Mathf.Max(gen.settings.objectMinimumXDisplace, Mathf.Abs(candidateX) - gen.settings.levelWidth), gen.settings.objectMaximumXDisplace);	//adjust position
			Debug.Log("After attenuation: " + candidateX);
		}

		if(!usePools) {
			//no pool used - pass to children directly
			GameObject o = Instantiate(gameObject, Vector3.zero, Quaternion.identity);
			o.transform.localPosition  = new Vector3(candidateX, gen.currentY, 0);
			while (o.transform.childCount > 0) {
				Transform child = o.transform.GetChild(0);
				child.SetParent(GameControl.Instance.GameWorld_Platforms.transform, true);
				child.gameObject.SetActive(true);
			}
			Destroy(o);
		} else {
			// Each pointer child yields one pooled object, placed at the shared point rather than
			// at the child's own offset.
			foreach (Transform child in transform) {
				if(child.gameObject.GetComponent<ObjectPoolPointer>()) {

					if(!child.gameObject.GetComponent<ObjectPoolPointer>().ptr) Debug.Log("pointer null");
					if(child.gameObject.GetComponent<ObjectPoolPointer>().ptr.GetComponent<ObjectPoolContainer>().pool==null) Debug.Log("pool uninitialized");
					GameObject o = child.gameObject.GetComponent<ObjectPoolPointer>().ptr.GetComponent<ObjectPoolContainer>().pool.requestObject();
					o.transform.SetParent(GameControl.Instance.GameWorld_Platforms.transform, true);
					o.transform.localPosition = new Vector3(candidateX, gen.currentY, 0);
					o.SetActive(true);
				}
			}

		}
		if(offsetYByContentSize)gen.currentY += gen.settings.objectGapHeight * objectGapHeightMulti;
	}
}
