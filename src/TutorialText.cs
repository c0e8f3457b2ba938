/*
 * Fades a tutorial panel in after an optional delay each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

//==========================================================================
public class TutorialText : MonoBehaviour {

	//---------------------------------------------------------------
	public float fadeInDelay;
	public Text labelText;
	public CanvasGroup canvasGroup;
	public Image backgroundImage;

	//---------------------------------------------------------------
	public void OnEnable() {
		canvasGroup = GetComponent<CanvasGroup>();
		// Starts invisible. The delay is not restored, so a later enable fades in at once if the
		// delay has already run out.
		canvasGroup.alpha = 0f;
	}

	//---------------------------------------------------------------
	public void Update() {
		if (fadeInDelay > 0f) {
			fadeInDelay -= Time.deltaTime;
			// Clamped to exactly 0 so that the equality test below can start the fade.
			if (fadeInDelay < 0f) {
				fadeInDelay = 0f;
			}
		}
		
		if (fadeInDelay == 0f) {
			// Each frame, alpha moves a frame-time fraction of the remaining gap, easing toward 1
			// without ever landing on it exactly.
			canvasGroup.alpha = Mathf.Lerp (canvasGroup.alpha, 1f, Time.deltaTime);
		}
	}
}
