/*
 * Squashes a child object named "Sprite" vertically when a 2D trigger is entered, then restores
 * it. OnEnable finds the child and records its Y scale. The trigger handler runs as a coroutine
 * over twenty frames and changes only Y, keeping X and Z as they are.
 */
using System.Collections;
using UnityEngine;

public class PlatformAnimation : MonoBehaviour {
    GameObject obrazek;
    public float krok=0.1f;
    private float startScale;
    IEnumerator OnTriggerEnter2D(Collider2D col)
    {
        float offset=0;
        // One step a frame: with krok 0.1 Y steps down to startScale - 0.9, then back up to
        // startScale in the next loop.
        for(int i=0;i<10;i++)
        {
            obrazek.transform.localScale = new Vector3(obrazek.transform.localScale.x, startScale + offset, obrazek.transform.localScale.z);
            offset -= krok;
            yield return null;
        }
        // The falling loop leaves offset at -10*krok, but the last value it applied was -9*krok,
        // so the rising loop restarts from the last shown scale rather than one step lower.
        offset =-9*krok;
        for(int i=0;i<10;i++)
        {
            obrazek.transform.localScale = new Vector3(obrazek.transform.localScale.x, startScale + offset, obrazek.transform.localScale.z);
            offset += krok;
            yield return null;
        }
    }

    void OnEnable()
    {
        obrazek = this.transform.FindChild("Sprite").gameObject;
        // This is read on every enable, so whatever Y scale the sprite has at that moment becomes
        // its rest height.
        startScale = obrazek.transform.localScale.y;
    }
    void Avake()
    {
        obrazek.transform.localScale = new Vector3(obrazek.transform.localScale.x, startScale, obrazek.transform.localScale.z);
    }
}
