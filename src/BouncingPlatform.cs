/*
 * Shakes a child object's scale with DOTween when a Player-tagged object enters this platform's
 * trigger while the game is not paused.
 */
using DG.Tweening;
using UnityEngine;

public class BouncingPlatform : MonoBehaviour {
	[HideInInspector]
	public bool isBounce = false;
	public int shakeRandomness = 0;
	public float shakeDuration = .5f;
	public float shakeStrength = .1f;
	public int shakevibration = 10;
	[HideInInspector]
	public float acc = 0f;
	[HideInInspector]
	private int zwrot = 1;
	[HideInInspector]
	public int temp = 4;
	public Transform babel;
	
	private Vector3 skalaBabel;
	
	
	void Start() {
		babel = transform.GetChild(0);
		// Keeps the child's starting scale so OnGC can restore it after a shake.
		skalaBabel = babel.localScale;
	}
	
	void OnGC(){
		babel.localScale = skalaBabel;
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.gameObject.tag == "Player" && !GameControl.isGamePaused) {
                 // Strength is set only on the Y axis, so the child wobbles vertically.
                 babel.DOShakeScale(shakeDuration, new Vector3(0, shakeStrength, 0), shakevibration, shakeRandomness);
			
		}
		
	}
}
