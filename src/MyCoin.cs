/*
 * Tags itself COIN at Start, spawns a pooled pickup effect under a given parent at its own
 * position when collected, and disables its magnet tracker on OnGC.
 */
using UnityEngine;

public class MyCoin: MonoBehaviour
{
	public int coinValue = 1;
	public ObjectPoolContainer coinPickupParticleEffect;
	
	/// <summary>
	/// Static, so every coin shares it; MyPlayer multiplies it into each pickup.
	/// </summary>
	public static int coinCollectionMultiplier = 1;

	void Start ()
	{
		tag = "COIN";
	}
	
	public void OnPlayerCoinPickup (Transform gameWorld_Platforms)
	{	
		if (coinPickupParticleEffect != null) {
			GameObject effect = coinPickupParticleEffect.pool.requestObject ();
			
			effect.transform.SetParent (gameWorld_Platforms, false);
			effect.transform.position = transform.position;
			effect.SetActive (true);
            
			effect.SendMessage ("OnProjectileShot");
		}
	}

	void OnGC ()
	{
		var tracker = GetComponent<MagnetPlayerTracker> ();

		if (tracker) {
			tracker.isEnabled = false;
		}
	}
}
