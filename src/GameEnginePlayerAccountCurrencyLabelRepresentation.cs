using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount of a virtual currency with the icon of that currency (coins or cash).
/// </summary>
public class GameEnginePlayerAccountCurrencyLabelRepresentation : MonoBehaviour
{
	public Text labelAmount;
	public Image imageCoins;
	public Image imageCash;

	public string currency;
	public int amount;

	public void SetVirtualCurrency(string _currency, int _amount)
	{
		currency = _currency;
		amount = _amount;

		if (labelAmount != null)
		{
			labelAmount.text = amount.ToString("N0");
		}
		if (imageCoins != null)
		{
			imageCoins.gameObject.SetActive(currency == "CN");
		}
		if (imageCash != null)
		{
			imageCash.gameObject.SetActive(currency == "CA");
		}
	}
}
