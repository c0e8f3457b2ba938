/*
 * While the object is enabled, shows a randomly picked tip from the profile's list in the attached
 * Text and replaces it every four seconds.
 */
using UnityEngine;
using UnityEngine.UI;

//==========================================================================
public class Tip : MonoBehaviour {

	//---------------------------------------------------------------
	private Text labelText;
	void OnEnable() {
		labelText = GetComponent<Text> ();
		// The first repeat fires only after four seconds, so NextTip is also called at once to
		// fill the label immediately.
		InvokeRepeating ("NextTip", 4f, 4f);
		NextTip ();
	}

	//---------------------------------------------------------------
	void OnDisable() {
		CancelInvoke ("NextTip");
	}
	
	//---------------------------------------------------------------
	void NextTip() {
		if (GameEngineSingleton<GameProfile>.Instance.tips.Count > 0) {
			// Integer Random.Range excludes the upper bound, so every index is valid; the same tip
			// can come up twice in a row.
			labelText.text = GameEngineSingleton<GameProfile>.Instance.tips[Random.Range (0, GameEngineSingleton<GameProfile>.Instance.tips.Count)];
		} else {
			labelText.text = string.Empty;
		}
	}
}
