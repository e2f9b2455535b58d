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
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			randomElementDescriptor.objectMaximumHeight = 0f;
		}
	}

	public void increaseEnemies()
	{
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			if (randomElementDescriptor.Type == RandomElementDescriptor.ElementType.Enemy)
			{
				randomElementDescriptor.probabilityWeight += 5;
				randomElementDescriptor.objectMaximumHeight = 0f;
				randomElementDescriptor.objectMinimumHeight = 0f;
			}
		}
	}

	public void checkEnemies()
	{
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			if (randomElementDescriptor.Type == RandomElementDescriptor.ElementType.Enemy)
			{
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
		trueLevelHeight = levelHeight;
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			if (randomElementDescriptor.poolptr == null)
			{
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
		sumOfWeights = 0;
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			sumOfWeights += randomElementDescriptor.probabilityWeight;
		}
		return sumOfWeights;
	}

	public int calculateSumOfWeightsForHeight(float height)
	{
		int num = 0;
		RandomElementDescriptor[] generatorElements = GeneratorElements;
		foreach (RandomElementDescriptor randomElementDescriptor in generatorElements)
		{
			if (!(height >= randomElementDescriptor.objectMinimumHeight) || (!(height <= randomElementDescriptor.objectMaximumHeight) && randomElementDescriptor.objectMaximumHeight != 0f) || randomElementDescriptor.isLocked)
			{
				continue;
			}
			num += randomElementDescriptor.probabilityWeight;
		}
		return num;
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(base.transform.position, base.transform.position + new Vector3(0f, levelHeight));
		Gizmos.color = Color.red;
		Gizmos.DrawLine(base.transform.position + new Vector3(0f - levelWidth, 0f), base.transform.position + new Vector3(levelWidth, 0f));
		Gizmos.DrawLine(base.transform.position + new Vector3(0f - levelWidth, -1000f), base.transform.position + new Vector3(0f - levelWidth, 1000f));
		Gizmos.DrawLine(base.transform.position + new Vector3(levelWidth, -1000f), base.transform.position + new Vector3(levelWidth, 1000f));
		Gizmos.color = Color.yellow;
		float num = 0f;
		for (int j = 1; j <= 15; j++)
		{
			float num2 = num + UnityEngine.Random.Range(objectMinimumXDisplace, objectMaximumXDisplace) * Mathf.Sign(UnityEngine.Random.Range(-1, 1));
			if (num2 <= 0f - levelWidth || num2 >= levelWidth)
			{
				num2 += (0f - Mathf.Sign(num2)) * (objectMaximumXDisplace - objectMinimumXDisplace);
			}
			Gizmos.DrawSphere(base.transform.position + new Vector3(num2, objectGapHeight * (float)j), 0.1f);
			num = num2;
		}
	}
}
