/*
 * Holds one level's dimensions, physics and art settings, plus a weighted table of elements that
 * can be placed in the level. Each element is either bound to a new ObjectPool built from its
 * template or shares the pool of an ObjectPoolContainer, which happens in OnInitialize. The weight
 * sums cover either every element or only those eligible at a given height. The enemy and infinity
 * helpers change the shared descriptor objects in place, so their effects last until the
 * descriptors are rebuilt. Platform sprites are loaded from Resources by level number and released
 * by nulling the renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelDescriptor : MonoBehaviour
{
	[Serializable]
	public class RandomElementDescriptor
	{
		public enum ElementType
		{
			ObiektStatyczny,
			Enemy,
			Ksztalt,
			PowerUp,
			KsztaltBezOgraniczen,
			VerticalPlatform
		}

		public GameObject template;

		[Tooltip("Typ tego obiektu (od niego zależy czy za wstawianie elementu odpowiada generator - Obiekt Statyczny - czy skrypt zewnętrzny - Kształt)")]
		public ElementType Type;

		[Tooltip("Współczynnik prawdopodobieństwa (sumuje się z innymi)")]
		public int probabilityWeight;

		public float objectMinimumHeight;

		public float objectMaximumHeight;

		[Tooltip("Maksymalna ilość wystąpień pod rząd")]
		public int maximumSuccessiveInstances;

		[Tooltip("Jeśli podana zostanie pula, to do poziomu będą wstawiane obiekty przez nią dostarczane")]
		public ObjectPoolContainer poolptr;

		public ObjectPool pool;

		[HideInInspector]
		public bool isLocked;
	}

	public string codename = "*no name*";

	public string levelName = "*no name*";

	public bool isUnLocked;

	public Sprite defaultBackground;

	public float levelHeight = 1000f;

	public float trueLevelHeight = 1000f;

	public float levelWidth = 10f;

	public float objectMinimumXDisplace;

	public bool wrapHorizontalMovement = true;

	public float objectGapHeight = 0.2f;

	public float objectMaximumXDisplace = 0.2f;

	public float gravityScale = 2.5f;

	public int LevelNumber;

	public RandomElementDescriptor[] GeneratorElements;

	public BossController bossController;

	public int coinsToUnlock;

	public Sprite customStartBar;

	public Sprite customEndBar;

	public GameObject customEndBarChild;

	public GameObject customStartBarChild;

	public DefaultIntroOutro introControler;

	private int sumOfWeights;

	public List<SpriteRenderer> platformSpriteRenderers;

	public bool isAvailable()
	{
		return CoinShop.isLevelUnlocked(this);
	}

	public void LoadPlatformSprites()
	{
		foreach (SpriteRenderer platformSpriteRenderer in platformSpriteRenderers)
		{
			// Odd and even levels share one folder: LevelNumber 5 loads from "platforms/5/", and
			// LevelNumber 4 also maps down to "platforms/3/". Each sprite is looked up by its
			// renderer's GameObject name.
			platformSpriteRenderer.sprite = Resources.Load<Sprite>("platforms/" + ((LevelNumber % 2 != 0) ? LevelNumber : (LevelNumber - 1)) + "/" + platformSpriteRenderer.gameObject.name);
		}
	}

	public void UnloadPlatformSprites()
	{
		foreach (SpriteRenderer platformSpriteRenderer in platformSpriteRenderers)
		{
			platformSpriteRenderer.sprite = null;
		}
	}

	public void infinityInitialize()
	{
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			// A maximum height of 0 means no upper bound in calculateSumOfWeightsForHeight, so
			// every element stays eligible at any height above its minimum.
			randomElementDescriptor.objectMaximumHeight = 0f;
		}
	}

	public void increaseEnemies()
	{
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			if (randomElementDescriptor.Type == RandomElementDescriptor.ElementType.Enemy)
			{
				// The +5 adds up on every call. Zeroing both heights makes enemies eligible from
				// height 0 with no upper limit.
				randomElementDescriptor.probabilityWeight += 5;
				randomElementDescriptor.objectMaximumHeight = 0f;
				randomElementDescriptor.objectMinimumHeight = 0f;
			}
		}
	}

	public void checkEnemies()
	{
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			if (randomElementDescriptor.Type == RandomElementDescriptor.ElementType.Enemy)
			{
				// Caps an enemy's start height at 1000 and gives a zero-weight enemy a weight of
				// 5, so it can still be chosen.
				if (randomElementDescriptor.objectMinimumHeight > 1000f)
				{
					randomElementDescriptor.objectMinimumHeight = 1000f;
				}
				if (randomElementDescriptor.probabilityWeight == 0)
				{
					randomElementDescriptor.probabilityWeight = 5;
				}
			}
		}
	}

	private void OnInitialize()
	{
		// trueLevelHeight starts equal to levelHeight, so any later change to levelHeight can be
		// compared against the original.
		trueLevelHeight = levelHeight;
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			if (randomElementDescriptor.poolptr == null)
			{
				// With no container set, the element gets its own pool that instantiates its
				// template.
				randomElementDescriptor.pool = new ObjectPool();
				randomElementDescriptor.pool.template = randomElementDescriptor.template;
			}
			else
			{
				randomElementDescriptor.pool = randomElementDescriptor.poolptr.pool;
			}
		}
	}

	public int calculateSumOfWeights()
	{
		// The total is also cached in sumOfWeights. An empty GeneratorElements gives 0.
		sumOfWeights = 0;
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			sumOfWeights += randomElementDescriptor.probabilityWeight;
		}
		return sumOfWeights;
	}

	public int calculateSumOfWeightsForHeight(float height)
	{
		int weightSum = 0;
		foreach (RandomElementDescriptor randomElementDescriptor in GeneratorElements)
		{
			// An element counts only when minimum <= height, its maximum is 0 or >= height, and it
			// is not locked. For example, min 100 and max 0 are skipped at height 50 but counted
			// at height 500.
			if (!(height >= randomElementDescriptor.objectMinimumHeight) || (!(height <= randomElementDescriptor.objectMaximumHeight) && randomElementDescriptor.objectMaximumHeight != 0f) || randomElementDescriptor.isLocked)
			{
				continue;
			}
			weightSum += randomElementDescriptor.probabilityWeight;
		}
		return weightSum;
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		// Blue marks the level height, and red marks the width line and both side bounds, drawn
		// ±1000 units tall.
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0f, levelHeight));
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + new Vector3(-levelWidth, 0f), transform.position + new Vector3(levelWidth, 0f));
		Gizmos.DrawLine(transform.position + new Vector3(-levelWidth, -1000f), transform.position + new Vector3(-levelWidth, 1000f));
		Gizmos.DrawLine(transform.position + new Vector3(levelWidth, -1000f), transform.position + new Vector3(levelWidth, 1000f));
		Gizmos.color = Color.yellow;
		float previousX = 0f;
		for (int j = 1; j <= 15; j++)
		{
			// The integer Range(-1, 1) returns -1 or 0, and Mathf.Sign(0) is 1, so each step goes
			// left or right with equal odds. The preview changes on every repaint.
			float x = previousX + UnityEngine.Random.Range(objectMinimumXDisplace, objectMaximumXDisplace) * Mathf.Sign(UnityEngine.Random.Range(-1, 1));
			if (x <= -levelWidth || x >= levelWidth)
			{
				// Reaching an edge pulls x back toward the centre. With levelWidth 10, x 10.1, min
				// 0 and max 0.2, x becomes 9.9.
				x += -Mathf.Sign(x) * (objectMaximumXDisplace - objectMinimumXDisplace);
			}
			Gizmos.DrawSphere(transform.position + new Vector3(x, objectGapHeight * j), 0.1f);
			previousX = x;
		}
	}
}
