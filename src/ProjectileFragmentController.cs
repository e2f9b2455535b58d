/*
 * Moves a projectile fragment in 2D on each physics step after OnProjectileShot sets the
 * processing flag, and holds it still while the game is paused. Each step combines a fixed
 * direction, a horizontal rozrzut offset and part of the player's upward velocity, which is read
 * from GameControl's player every step. OnDisabled clears the flag again.
 */
using UnityEngine;

public class ProjectileFragmentController : MonoBehaviour
{
    private bool shouldProcess;

	public Vector2 movementDirection;
	public float movementSpeed = 20f;
	private float skalaVPocisku = 0.05f;
	public bool ifNew = true;
	public bool spinPocisku;
	public int wielkoscRozrzutu = 0;

	private int skala = 100;
	private float skalaRotacji;
	private float rozrzut;

	private void OnProjectileShot() {
        shouldProcess = true;
	}

	private void OnDisabled() {
		shouldProcess = false;
	}

	public void Reset() {
		ifNew = true;
	}

	private int GetRandomNumber(int min, int max) {
		return Random.Range (min, max);
	}

	/// <summary>
	/// Random.Range on ints excludes max, so with wielkoscRozrzutu 5 the draw is -5..4 and rozrzut
	/// becomes -0.05..0.04. When wielkoscRozrzutu is 0, rozrzut keeps its earlier value, and
	/// skalaRotacji scales it back to the whole-number draw.
	/// </summary>
	private void LiczRozrzut() {
		if (wielkoscRozrzutu != 0) {
			rozrzut = (float)GetRandomNumber (-wielkoscRozrzutu, wielkoscRozrzutu) / skala;
		}
		skalaRotacji = rozrzut * skala;

	}

	private void LiczKierunek() {
		int tempDirectionX = GetRandomNumber (-1,2); //-1,0,1
		int tempDirectionY = GetRandomNumber (-1,2);	// -1,0 lub 1
		// Both axes at zero would give a zero vector and no movement, so that case is turned into
		// straight up.
		if (tempDirectionX == 0 && tempDirectionY == 0) {
			tempDirectionY = 1;
		}
		movementDirection = new Vector2 (tempDirectionX, tempDirectionY);
	}

	private void spin() {
		if (spinPocisku) {
			Vector3 angles = transform.localEulerAngles;
			// With the default speed of 20, this sets the Y angle to 20 and then turns the
			// fragment a further 20 degrees about its local Z axis every step.
			angles.y = movementSpeed % 200;
			transform.localEulerAngles = angles;
			transform.Rotate (new Vector3 (0,0,1), -angles.y);
		}
	}

    private void FixedUpdate()
    {
		if (!shouldProcess || GameControl.isGamePaused) {
			return;
		}

		if (ifNew) {
			ifNew = false;
		}

		spin ();
		GameObject player = GameControl.Instance.getPlayerInstance ();
		Vector2 playerVelocity = player.GetComponent < Rigidbody2D>().velocity;

		// Only upward player motion is carried over; falling is clamped to zero so the fragment is
		// not pulled down.
		if (playerVelocity.y < 0) {
			playerVelocity.y = 0;
		}
		// Example: direction (1,0), rozrzut 0, player rising at 10, speed 20 and fixedDeltaTime
		// 0.02 give a step of (0.4, 0.2); the limit of 100 only caps steps longer than 100 units.
		transform.localPosition = Vector2.MoveTowards (transform.localPosition, transform.localPosition + ( new Vector3 (movementDirection.x + rozrzut, movementDirection.y + playerVelocity.y * skalaVPocisku, 0) * Time.fixedDeltaTime * movementSpeed), 100);

	}



}
