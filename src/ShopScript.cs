/*
 * Adds gems or coins to the CarrotPrefs balances only after setPrice has set a one-shot flag. Each
 * purchase call clears the flag whether or not anything was added.
 */
using UnityEngine;

public class ShopScript : MonoBehaviour
{
	private float price;

	private bool isSetPrice;

	public void setPrice(float _price)
	{
		price = _price;
		isSetPrice = true;
	}

	public void BuyGems(int _gems)
	{
		if (isSetPrice)
		{
			CarrotPrefs.GemsAmout += _gems;
		}
		switch (_gems)
		{
		case 1000:
			break;
		case 5000:
			break;
		case 15000:
			break;
		}
		isSetPrice = false;
	}

	public void BuyCoins(int _coins)
	{
		if (isSetPrice)
		{
			CarrotPrefs.CoinsAmount += _coins;
		}
		switch (_coins)
		{
		case 1000:
			break;
		case 10000:
			break;
		}
		isSetPrice = false;
	}
}
