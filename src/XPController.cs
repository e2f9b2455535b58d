using System.Collections.Generic;
using UnityEngine;

public class XPController : MonoBehaviour
{
	private static List<int> newXPTable;

	private static int tmpXP;

	private static int[] xpTable = new int[7] { 200, 500, 1500, 3000, 5000, 7500, 10500 };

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
		for (int num = newXPTable.Count - 1; num >= 0; num--)
		{
			if (xp >= newXPTable[num])
			{
				result = num + 2;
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
		int num = 0;
		int num2 = tmpXP + CarrotPrefs.Exp_boy;
		int num3 = xpNumber(CarrotPrefs.Exp_boy);
		int num4 = xpNumber(num2);
		if (num4 - num3 > 0)
		{
			num = (num4 - num3) * 100;
		}
		CarrotPrefs.GemsAmout += num;
		return num;
	}

	private static void checkLevelList(int allXP)
	{
		while (newXPTable[newXPTable.Count - 1] <= allXP)
		{
			newXPTable.Add(newXPTable[newXPTable.Count - 1] + step);
			step += 500;
		}
	}
}
