using UnityEngine;

public class CustomShapeGenerator : MonoBehaviour {
	public ObjectPoolContainer template;
	public void OnGeneratorStep(WorldGenerator.WorldGeneratorStepMessage msg) {
		//get random child to process
		int cCount = transform.childCount;
		// The upper bound is exclusive, so this picks 1..childCount, the child's place counted from 1.
		int childToProcess = Random.Range(1, cCount+1);

		cCount = 0;
		Transform shapeToProcess = null;
		foreach (Transform child in transform) {
			cCount++;
			if(childToProcess>cCount) continue;
			else {
				//found
				shapeToProcess = child;
				break;
			}
		}
		// Hit only when this object has no children.
		if(!shapeToProcess) {
			Debug.LogError("CustomShapeGenerator - no child containers/no shapes defined");
			return;
		}

		//find margins
		Vector2 leftDownPos = Vector2.zero;//left down of given generator
		Vector2 rightUpPos = Vector2.zero;//right up of given generator
		Vector2 size = Vector2.zero;
		bool initialized = false;
		foreach (Transform child in shapeToProcess) {
			if(!initialized) {
				leftDownPos = child.localPosition;
				rightUpPos = child.localPosition;
				initialized=true;
				continue;
			}

			leftDownPos = new Vector2(Mathf.Min(leftDownPos.x, child.localPosition.x), Mathf.Min(leftDownPos.y, child.localPosition.y));
			rightUpPos = new Vector2(Mathf.Max(rightUpPos.x, child.localPosition.x), Mathf.Max(rightUpPos.y, child.localPosition.y));
		}

		size = new Vector2(rightUpPos.x-leftDownPos.x, rightUpPos.y - leftDownPos.y);

		if(size.x < 0 || size.y<0) {
			Debug.LogError("Negative size for shape: " +size);
		}

		//find offset
		Vector2 offset = leftDownPos + new Vector2(size.x / 2, 0);

		// Starts at 0, so the height step is never less than the gap alone.
		float largestY = 0;

		Transform targetContainer = GameControl.Instance.GameWorld_Platforms.transform;
		//process shapeo instances
		foreach (Transform child in shapeToProcess) {

			Vector2 final = new Vector2(child.localPosition.x, child.localPosition.y) - offset;

			//increase...
			largestY = Mathf.Max(final.y, largestY);

			//compute final position
			final.y += msg.gen.currentY;

			//request object and position it correctly
			GameObject go = null;
			// A child with its own pool container overrides the shared template pool.
			if(child.GetComponent<ObjectPoolContainer>())
				go = child.GetComponent<ObjectPoolContainer>().pool.requestObject();
			else 	go = template.pool.requestObject();
							
			go.transform.SetParent(targetContainer, false);
			go.transform.localPosition = final;
			go.SetActive(true);
			
			
			// DontRequireReceiver lets spawned objects without an OnGeneratorSpawn handler pass
			// without error.
			go.SendMessage("OnGeneratorSpawn", msg.gen, SendMessageOptions.DontRequireReceiver);
		}

		msg.gen.currentY+=largestY + msg.gen.settings.objectGapHeight;

	}
}
