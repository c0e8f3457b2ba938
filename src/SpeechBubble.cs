/*
 * Shows a message on a bubble object and hides it after a countdown in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    public Text text;
    float timeBeforeHide;
    bool shown;

	void Start () {

		// A message shown before the first frame stays.
		if (!shown)
			gameObject.SetActive (false);
	}
	
	void Update () 
	{		
		// Show with a time of zero or less leaves the bubble up until Hide is called, and the -1
		// set by Hide likewise stops any countdown.
		if (timeBeforeHide > 0) {
			timeBeforeHide -= Time.deltaTime;

			if (timeBeforeHide <= 0)
				this.gameObject.SetActive (false);
		}
	}

	public void Show(string message, float time = 3f)
	{
		text.text = message;
		gameObject.SetActive (true);
		shown = true;

		timeBeforeHide = time;
	}

	public void Hide()
	{
		gameObject.SetActive (false);
		timeBeforeHide = -1;
	}

	public bool IsActive()
	{
		return gameObject.GetActive ();
	}    
}
