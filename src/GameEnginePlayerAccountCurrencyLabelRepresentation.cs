using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount of a virtual currency.
/// </summary>
public class GameEnginePlayerAccountCurrencyLabelRepresentation : MonoBehaviour
{
	public Text labelAmount;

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
	}
}
