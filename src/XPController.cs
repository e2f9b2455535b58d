/*
 * Maps experience totals to level numbers using a threshold table that grows on demand.
 * initializeList must run before any other method, because they all read newXPTable.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPController : MonoBehaviour
{
	private static List<int> newXPTable;

	private static int tmpXP;

	private static int[] xpTable = new int[] { 200, 500, 1500, 3000, 5000, 7500, 10500 };

	private static int step = 0;

	public static void initializeList()
	{
		newXPTable = new List<int>(xpTable);
		step = 3500;
	}

	public static int xpNumber(int xp)
	{
		checkLevelList(xp);
		int result = 0;
		for (int i = newXPTable.Count - 1; i >= 0; i--)
		{
			if (xp >= newXPTable[i])
			{
				// The level is the index of the highest threshold reached plus two, so 1600 XP
				// matches 1500 and gives level 3. Below 200, the level is 1.
				result = i + 2;
				break;
			}
		}
		if (result == 0)
		{
			result = 1;
		}
		return result;
	}

	public static int getTmpXP()
	{
		return tmpXP;
	}

	public static void setTmpXP(int tmpXP)
	{
		XPController.tmpXP = tmpXP;
	}

	public static int getMaxXPForLevel(int level)
	{
		if (level > newXPTable.Count)
		{
			return newXPTable[newXPTable.Count - 1];
		}
		return newXPTable[level - 1];
	}

	public static int getNextLevelGems()
	{
		int gems = 0;
		int newTotalXP = tmpXP + CarrotPrefs.Exp_boy;
		int currentLevel = xpNumber(CarrotPrefs.Exp_boy);
		int newLevel = xpNumber(newTotalXP);
		if (newLevel - currentLevel > 0)
		{
			gems = (newLevel - currentLevel) * 100;
		}
		// Adds 100 gems per level gained. Going from 2900 to 3200 XP adds 100 gems.
		CarrotPrefs.GemsAmout += gems;
		return gems;
	}

	private static void checkLevelList(int allXP)
	{
		// Appends thresholds until one exceeds allXP, with a step growing by 500: after 10500
		// comes 14000, then 18000.
		while (newXPTable[newXPTable.Count - 1] <= allXP)
		{
			newXPTable.Add(newXPTable[newXPTable.Count - 1] + step);
			step += 500;
		}
	}
}
