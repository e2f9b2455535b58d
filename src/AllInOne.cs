/*
 * Forwards a pickup to the double-coins, jetpack and magnet templates after setting each of their
 * durations to orbDuration. It then adds or resets an AllInOne component on the player, which
 * counts fixed-update time. Two static orb effects, shared by every AllInOne, are parented to the
 * player and shown while the player is invincible. When the player's copy reaches orbDuration, it
 * hides the orbs, clears invincibility and removes itself.
 */
using UnityEngine;

public class AllInOne : MonoBehaviour {
    private float durationAccumulator;
    public DoubleCoins doubleCoinsTemplate;
    public Jetpack jetpackTemplate;
    public Magnet magnetTemplate;
    public GameObject OrbEffectPrefab;
    public float orbDuration = 5f; // Duration in seconds for each orb effect

    private static GameObject OrbEffectInstance = null;
    private static GameObject OrbEffectInstance2 = null;

    public void OnPowerupPickup(MyPlayer ply) {
        doubleCoinsTemplate.doublecoinsDuration = orbDuration;
        jetpackTemplate.jetpackDuration = orbDuration;
        magnetTemplate.magnetDuration = orbDuration;

        doubleCoinsTemplate.SendMessage("OnPowerupPickup", ply);
        jetpackTemplate.SendMessage("OnPowerupPickup", ply);
        magnetTemplate.SendMessage("OnPowerupPickup", ply);

        AllInOne allInOnePowerup = ply.gameObject.GetComponent<AllInOne>();
        if (allInOnePowerup == null) {
            allInOnePowerup = ply.gameObject.AddComponent<AllInOne>();
            allInOnePowerup.orbDuration = orbDuration;
        }
        // Restarting the player copy's timer means a repeat pickup lasts a full orbDuration from
        // now: 3s into a 5s effect, it ends 5s later.
        allInOnePowerup.durationAccumulator = 0;

        // Unity's object truth test treats destroyed objects as false, so the pair is built only
        // when both are missing.
        if (!OrbEffectInstance && !OrbEffectInstance2 && OrbEffectPrefab != null) {
            OrbEffectInstance = Instantiate(OrbEffectPrefab);
            OrbEffectInstance.transform.SetParent(ply.gameObject.transform, false);

            OrbEffectInstance2 = Instantiate(OrbEffectPrefab);
            OrbEffectInstance2.transform.SetParent(ply.gameObject.transform, false);

            OrbEffectInstance.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
            OrbEffectInstance2.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);

            OrbEffectInstance.transform.localPosition = new Vector3(0, 0, 0);
            OrbEffectInstance2.transform.localPosition = new Vector3(0, 0, 0);

            // Flips the sign of the second orb's swivel angle relative to the first.
            OrbEffectInstance2.GetComponent<EffectObjectSwivel>().angleSwivel *= -1f;
        }

        if (OrbEffectInstance && OrbEffectInstance2) {
            OrbEffectInstance2.SetActive(true);
            OrbEffectInstance.SetActive(true);

            ply.invincible = true;
        }
    }

    void OnPlayerFixedUpdate(MyPlayer ply) {
        // With a fixedDeltaTime of 0.02 and an orbDuration of 5, the purge runs on the 250th call.
        durationAccumulator += Time.fixedDeltaTime;

        if (durationAccumulator >= orbDuration) {
            PurgePowerups(ply);
        }
    }

    void PurgePowerups(MyPlayer ply) {
        if (OrbEffectInstance != null) {
            OrbEffectInstance.SetActive(false);
            OrbEffectInstance2.SetActive(false);
            ply.invincible = false;
        }

        // Removes only this component; the orbs stay, deactivated, and are reused by the next
        // pickup.
        Destroy(this);
    }
}
