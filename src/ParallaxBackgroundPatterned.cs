using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ParallaxBackgroundPatterned : MonoBehaviour {
	public float heightStart;      //od jakiej wysokosci sie zaczyna
	public float heightEnd;      //do jakiej sie ciagnie
	public float wrapAmmount = 1f;    //ile razy sie powtarza na ekranie
	public float dupWrapAmmount;
	public bool fitWidth = true;    //czy ma byc przeskalowany na szerokosc ekranu
	public bool absoluteX = true;
	public bool DontClone;           //czy nie tworzyc kopii bez sensu
	private float offsetX;           //absolutna pozycja x
	private float accumulator = 0f;
	public bool isRotatnion;
	private int direction = 1;        //kierunek "szumu"
	public float heightDecreasePercent; //o ile %, 0-1 zmniejszyc docelowa wysokosc - albo zwiekszyc (uzywane przy aspect ratio)
	public float spriteHeightOverride;
	private float scale;
	private SpriteRenderer sprite;
	private Camera cam;
	private float width, height, boxWidth, boxHeight;
	private float offset;
	private Vector2 flip; // Flip, 1: dont flip; -1: flip.

	[Tooltip("Jesli tak, to poprawia ulozenie tekstur przy wybranych aspect ratio")]
	public bool considerAspectRatio;
	[Tooltip("Jeżeli 0 nie losujemy wartosci")]
	public Vector2 randomX = new Vector2(0f, 0f);
	[Tooltip("Jesli jest problem z laczeniami pomiedzy klonowanymi backgroundami")]
	public bool switchLayers;   //Improved version of OptimizedBackgrounds - switches layers depending on position on screen, instead uses two static layers to stabilise any faults
	private int originalOrder;      //used with OptimizedBackground
	private int newOrder;           //used with OptimizedBackground
	[HideInInspector]
	public float trueEnd;            //backup for original for aspect ratio
	[HideInInspector]
	public float trueStart;          //as above

	public bool isSetHeightInInfinity;
	public float setHeightInfinity;
	private string lname;
	public bool flippingBackgrounds;

	// Parameters used just for scaling the backgrounds for the HUD to always look the same
	public bool scaleFix;
	public float scaledY;

	// Aspect ratio - height adjust
	private readonly List<double> aspectRatioList = new List<double> {0.56, 0.67, 0.62, 0.5}; //16:9, 3:2, 1.6:1, 2:1
	private readonly List<double> heightDecreasePercentList = new List<double> {-0.74, -0.77, -0.76, -0.715};

	void ForcedAwake() {
		cam = GameControl.Instance.camera;
		sprite = GetComponent<SpriteRenderer>();

		if (sprite.sprite == null) {
			sprite = null;
		}
	}

	private float RandomX() {
		if (randomX.x != 0f && randomX.y != 0f) {
			return UnityEngine.Random.Range(randomX.x, randomX.y);
		} else {
			return 0f;
		}
	}

	public void initialize() {  //normalnie awake / start
		trueEnd = heightEnd;
		trueStart = heightStart;

		// Height adjust for aspect ratio
		if (considerAspectRatio) {
			// The ratio is rounded to two places so it can match the list exactly, e.g. 1080x1920
			// gives 0.5625 -> 0.56 (16:9 portrait); any other ratio leaves heightDecreasePercent
			// unchanged.
			double currentRatio = Math.Round(((double) Screen.width / Screen.height), 2);
			for (int i = 0; i < aspectRatioList.Count; i++) {
				if (currentRatio == aspectRatioList[i]) {
					// The list value is added to the inspector value, so calling initialize twice
					// would apply the adjustment twice.
					heightDecreasePercent += (float) heightDecreasePercentList[i];
				}
			}
		}

		ForcedAwake();

		scale = transform.localScale.x;

		// Gives the sign of each scale axis (1 or -1) so fitting the width keeps any mirroring; a
		// zero scale gives NaN here.
		flip.x = transform.localScale.x / Math.Abs(transform.localScale.x);
		flip.y = transform.localScale.y / Math.Abs(transform.localScale.y);

		offsetX = RandomX();

		// Range with ints excludes the upper bound, so this yields -1, 0 or 1; 0 means a rotating
		// layer stays still.
		direction = UnityEngine.Random.Range(-1, 2);   //To wylosuje ci -1, 1 alba 0

		if (fitWidth) {
			if (sprite != null) {
				// Scale that makes the sprite span the camera width, e.g. ortho size 5, aspect
				// 0.5625 gives 5.625 world units; a 1024 px sprite at 100 ppu (10.24 units) gets
				// scale about 0.549.
				scale = (2f * cam.orthographicSize * cam.aspect) / (sprite.sprite.rect.width / sprite.sprite.pixelsPerUnit);
			} else {
				scale = 1f;
			}

			if (scaleFix) {
				transform.localScale = new Vector3(1f * flip.x, (1f * flip.y) + scaledY, 1f) * scale;
			} else {
				transform.localScale = new Vector3(1f * flip.x, 1f * flip.y, 1f) * scale;
			}
		}

		if (sprite != null) {
			width = (sprite.sprite.rect.width / sprite.sprite.pixelsPerUnit) * scale;
			height = (sprite.sprite.rect.height / sprite.sprite.pixelsPerUnit) * scale * (1f - heightDecreasePercent);
		} else {
			// Without a sprite both sizes come from the override, so a zero override collapses the
			// layer's travel range to the camera height.
			width = height = spriteHeightOverride;
		}
		boxWidth = 2f * cam.orthographicSize * cam.aspect;
		// Equals 2 * orthographicSize, the visible world height.
		boxHeight = boxWidth / cam.aspect;

		if (switchLayers) {
			originalOrder = transform.gameObject.GetComponent<Renderer>().sortingOrder;
			// The alternate order steps toward zero, so a negative or zero order goes up one and a
			// positive order goes down one.
			if (originalOrder <= 0) {
				newOrder = originalOrder + 1;
			} else {
				newOrder = originalOrder - 1;
			}
		}

		if (DontClone)
			return;

		//NAJPIERW KLON, POTEM INICJALIZACJA
		ParallaxBackgroundPatterned clone = Instantiate(gameObject).GetComponent<ParallaxBackgroundPatterned>();  //CLONE

		clone.gameObject.transform.SetParent(transform.parent, false);   //Ustawia rodzica dla nowego klona na taki sam, jak istniejacego

		clone.width = width;
		clone.height = height;
		clone.boxHeight = boxHeight;
		// The clone gets its own random x so the two copies need not line up.
		clone.offsetX = RandomX();
		clone.boxWidth = boxWidth;
		clone.heightEnd = heightEnd;
		clone.heightStart = heightStart;

		if (switchLayers) {
			clone.originalOrder = originalOrder;
			clone.newOrder = newOrder;
		}

		if (flippingBackgrounds) {
			clone.gameObject.transform.rotation = Quaternion.Euler(0, 180, 180);
		}

		float diff = heightEnd - heightStart;
		float bgHeight = diff / wrapAmmount;
		// Shifts the clone by half of one repeat span so it fills the gap while the original
		// wraps, e.g. heights 0 to 100 with wrapAmmount 4 give a span of 25 and an offset of 12.5.
		clone.offset = 0.5f * bgHeight;
		clone.wrapAmmount = wrapAmmount + dupWrapAmmount;       //NAJWAZNIEJSZE

		clone.scale = scale;

		clone.ForcedAwake();
	}

	void OnDrawGizmosSelected() { // Visual box debug helper
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + new Vector3(-boxWidth / 2, boxHeight / 2, 0), transform.position + new Vector3(boxWidth / 2, boxHeight / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(-boxWidth / 2, -boxHeight / 2, 0), transform.position + new Vector3(boxWidth / 2, -boxHeight / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(-boxWidth / 2, boxHeight / 2, 0), transform.position + new Vector3(-boxWidth / 2, -boxHeight / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(boxWidth / 2, boxHeight / 2, 0), transform.position + new Vector3(boxWidth / 2, -boxHeight / 2, 0));

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position + new Vector3(-width / 2, -height / 2, 0), transform.position + new Vector3(width / 2, -height / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(-width / 2, -height / 2, 0), transform.position + new Vector3(-width / 2, height / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(-width / 2, height / 2, 0), transform.position + new Vector3(width / 2, height / 2, 0));
		Gizmos.DrawLine(transform.position + new Vector3(width / 2, -height / 2, 0), transform.position + new Vector3(width / 2, height / 2, 0));
	}

	void Update() {
		// Camera height plus this copy's phase offset decides where in its cycle the layer is.
		float cameraY = cam.gameObject.transform.localPosition.y + offset;
		// One cycle moves the layer across screen height plus its own height, so it enters and
		// leaves fully off screen.
		float hscale = boxHeight + height;
		float start = heightStart; //ile bedzie trwalo pozycjonowanie
		float end = heightEnd;

		// Don't update unchanged, stay invisible
		if (cameraY < start || cameraY > end) {
			if (sprite != null) {
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
			}
		} else {

			// Show
			if (sprite != null) {
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
			}

			float diff = end - start;   //Tu jest rozpisane sobie dla czytelnosci badz latwego refaktoru na wypadek, gdyby trzeba bylo normalizowac (po to jest normalized)
			float normalized = diff / wrapAmmount;
			float mnozna1 = (cameraY - start) / normalized;
			// Fractional part of the progress, inverted so the layer moves down as the camera
			// rises, e.g. progress 2.3 gives 0.7.
			float final = 1f - (mnozna1 - Mathf.Floor(mnozna1));
			if (switchLayers) {
				if (final < 0.5) {
					transform.gameObject.GetComponent<Renderer>().sortingOrder = newOrder;
				}
				if (final > 0.5) {
					transform.gameObject.GetComponent<Renderer>().sortingOrder = originalOrder;
				}
			}

			float cienizna = sprite != null ? Mathf.Abs(sprite.sortingOrder) : 0f;
			// Z is pushed slightly forward or back by sorting order depending on which half of the
			// cycle the layer is in; at order 0 z stays 0.
			transform.localPosition = new Vector3(offsetX, (final * hscale) - 0.5f * hscale, ((final < 0.5) ? 1 : -1) * 0.01f * cienizna);

			
			if (!GameControl.isGamePaused && isRotatnion) { //JEZELI GRA NIE JEST STOPNIETA
				Vector3 newRotation = transform.localEulerAngles;        //-360 to 360 sa granicami, direction definiuje kierunek i chaos ruchu
				accumulator += Time.deltaTime;
				newRotation.z = accumulator % 360 * direction;

				transform.localEulerAngles = newRotation;
			}
		}            //~if (x<start...)else
	}
}
