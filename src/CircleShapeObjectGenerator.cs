/*
 * Spawns a ring of platforms from an object pool at the world generator's current height, then
 * raises the generator's currentY past the ring. Each platform is either moved around the ring by
 * a PlatformMovementBehaviour or fixed at an evenly spaced angle. The pool is resolved on first
 * use and kept in a field for later steps.
 */
using UnityEngine;

public class CircleShapeObjectGenerator : MonoBehaviour {
	public GameObject template;
	/// <summary>
	/// Set on the first OnGeneratorStep call and reused afterwards, so template lookups happen
	/// once.
	/// </summary>
	private ObjectPool pool;
	public int minimumAmmount =4;
	public int maximumAmmount=10;
	public bool rotate = true;
	public float rotationSpeed=1;
	public bool randomRotationStart = true;
	public bool randomRotationDirection = true;
	public float minimumRadius = 1f;
	public float maximumRadius = 1.7f;

	public void OnGeneratorStep(WorldGenerator.WorldGeneratorStepMessage msg) {
		if(pool==null) {
			//no pool was provided directly, instead provides a templates container
			if(template.GetComponent<ObjectPoolPointer>()) {
				pool = template.GetComponent<ObjectPoolPointer>().ptr.GetComponent<ObjectPoolContainer>().pool;
			} else if(template.GetComponent<ObjectPoolContainer>()) {
				pool = template.GetComponent<ObjectPoolContainer>().pool;
			} else {
				pool = new ObjectPool();
				pool.template = template;
			}
		}

		float radius = Random.Range(minimumRadius, maximumRadius);

		// Skips the ring, without moving currentY, when it would reach 95% of the level height;
		// e.g. levelHeight 100, currentY 90, radius 1.5 and gap 2 give 90+3+2=95, so nothing
		// spawns.
		if(msg.gen.currentY + (radius*2) + msg.gen.settings.objectGapHeight>= msg.gen.settings.levelHeight*.95f) return;

		// Integer Random.Range excludes its upper bound, so the defaults give 4 to 9 platforms.
		int ammount = Random.Range(minimumAmmount, maximumAmmount);
		// Drawn once per ring, so all its platforms turn the same way.
		int dir = Random.Range(-1f,1f)>0?1:-1;

		if(ammount!=0) {
			// Spaces platforms evenly; e.g. 5 platforms give a step of 2π/5 ≈ 1.26.
			float angleStep = (2 * Mathf.PI)/ammount;
			float startAngle = randomRotationStart?Random.Range(0f,360f):0;
			for(int i =0;i<ammount;i++) {

				GameObject go = pool.requestObject();
				go.transform.SetParent(GameControl.Instance.GameWorld_Platforms.transform, false);


				if(rotate) {
					go.transform.localPosition = new Vector3(0, msg.gen.currentY + radius, 0);
					// A pooled object may still carry the behaviour from an earlier use, so it is
					// only added when missing.
					if(go.GetComponent<PlatformMovementBehaviour>()==null) go.AddComponent<PlatformMovementBehaviour>();
					PlatformMovementBehaviour behaviour = go.GetComponent<PlatformMovementBehaviour>();
					behaviour.movement = PlatformMovementBehaviour.MovementType.Circular;
					behaviour.initialOffset = startAngle;
					behaviour.movementRange = radius;
					behaviour.movementSpeed = rotationSpeed * (randomRotationDirection?dir:1);
					behaviour.randomOffset = false;
					behaviour.destroyComponentOnGC = true;
				go.SetActive(true);
					behaviour.gameObject.SendMessage("OnGeneratorSpawn", msg.gen);
				}else{
					// Fixed platforms sit on a circle of that radius whose bottom touches
					// currentY.
					Vector3 puckPosition = new Vector3(Mathf.Cos(startAngle) * (radius), msg.gen.currentY + radius + Mathf.Sin(startAngle) * (radius), 0);
					go.transform.localPosition = puckPosition;
			go.SetActive(true);
				}
					// Runs for both branches, so each platform gets the next angle.
					startAngle += angleStep;
			}
		}
		// Advances past the diameter plus the gap; e.g. radius 1.5 and gap 2 raise currentY by 5.
		msg.gen.currentY += (radius*2) + msg.gen.settings.objectGapHeight;
	}

	/// <summary>
	/// Draws squares around this object for the maximum (green) and minimum (yellow) radius, then
	/// red markers on the minimum circle; the count is re-rolled on every draw.
	/// </summary>
	void OnDrawGizmosSelected() {
		Gizmos.color =Color.green;

		Gizmos.DrawLine(transform.position + new Vector3(-1, -1, 0) * (maximumRadius), transform.position + new Vector3(+1, -1, 0) * (maximumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(-1, -1, 0) * (maximumRadius), transform.position + new Vector3(-1, +1, 0) * (maximumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(-1, +1, 0) * (maximumRadius), transform.position + new Vector3(+1, +1, 0) * (maximumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(+1, +1, 0) * (maximumRadius), transform.position + new Vector3(+1, -1, 0) * (maximumRadius));

		Gizmos.color =Color.yellow;

		Gizmos.DrawLine(transform.position + new Vector3(-1, -1, 0) * (minimumRadius), transform.position + new Vector3(+1, -1, 0) * (minimumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(-1, -1, 0) * (minimumRadius), transform.position + new Vector3(-1, +1, 0) * (minimumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(-1, +1, 0) * (minimumRadius), transform.position + new Vector3(+1, +1, 0) * (minimumRadius));
		Gizmos.DrawLine(transform.position + new Vector3(+1, +1, 0) * (minimumRadius), transform.position + new Vector3(+1, -1, 0) * (minimumRadius));

		int ammount = Random.Range(minimumAmmount, maximumAmmount);

		if(ammount==0) return;
		float angleStep = (2 * Mathf.PI)/ammount;
		float startAngle = 0;

		Gizmos.color = Color.red;
		for(int i =0;i<ammount;i++) {
			Gizmos.DrawCube(transform.position + new Vector3(Mathf.Cos(startAngle) * (minimumRadius) , Mathf.Sin(startAngle) * (minimumRadius), 0), .3f * new Vector3(1,1,1));
			startAngle += angleStep;
		}
	}
}
