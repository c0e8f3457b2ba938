/*
 * Fills one row of a results list with position, name and time labels over a colored background.
 * Reset clears all three texts and applies colors, and the Show methods then fill each label.
 */
using UnityEngine;
using UnityEngine.UI;

//==========================================================================
public class TimePanel : MonoBehaviour {
	
	//==========================================================================
	public Text labelPosition;
	public Text labelName;
	public Text labelTime;
	public Image imageBackground;

	//---------------------------------------------------------------
	public void Reset(Color colorBack, Color colorFore) {
		labelPosition.text = string.Empty;
		labelName.text = string.Empty;
		labelTime.text = string.Empty;
		SetTextColor(colorFore);
		SetBackgroundColor(colorBack);
	}
	
	//---------------------------------------------------------------
	public void SetBackgroundColor(Color color) {
		imageBackground.color = color;
	}

	//---------------------------------------------------------------
	public void SetTextColor(Color color) {
		// Text is forced fully opaque, while the background keeps whatever alpha it is given.
		color.a = 1f;
		labelPosition.color = color;
		labelName.color = color;
		labelTime.color = color;
	}

	//---------------------------------------------------------------
	public void ShowStatisticValue(int statisticValue) {
		// Shows the raw integer, unlike ShowTime, which formats seconds.
		labelTime.text = statisticValue.ToString ();
	}
	
	//---------------------------------------------------------------
	public void ShowTime(float time) {
		labelTime.text = time.ToString ("F");
	}
	
	//---------------------------------------------------------------
	public void ShowPosition(int position) {
		labelPosition.text = position.ToString ();
	}
	
	//---------------------------------------------------------------
	public void ShowName(string name) {
		// The name goes through the profile's display-name lookup before it is shown.
		labelName.text = GameEngineSingleton<GameProfile>.Instance.GetDisplayName(name);
	}
}
