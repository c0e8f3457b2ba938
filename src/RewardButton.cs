/*
 * Passes this button to the onClicked subscriber when clicked, and does nothing if none is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardButton : MonoBehaviour
{
    public Text labelText;	

	public Action<RewardButton> onClicked;
	public Action onCustomClicked;

    public void OnButtonClicked()
	{
		if (onClicked != null)
			onClicked (this);
	}
}
