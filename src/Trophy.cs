/*
 * Plays a trophy flare at random intervals and lets callers recolor it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Trophy : MonoBehaviour
{

	public Image imageFlare;
	public Animator animator;

	private float timeSinceLastFlare;

	public void Update() {

		timeSinceLastFlare += Time.deltaTime;

		// After 5 seconds without a flare, each frame has a 1 in 600 chance, since integer
		// Range(0, 600) returns 0 to 599.
		if (timeSinceLastFlare > 5 && UnityEngine.Random.Range(0, 600) == 1)
		{
			ShowFlare();
		}
		
	}

	/// <summary>
	/// Hides the flare and sets the timer to 4.5, so random flares may resume after half a second
	/// instead of five.
	/// </summary>
	public void Reset() {
		imageFlare.rectTransform.localScale = Vector3.zero;
		timeSinceLastFlare = 4.5f;
	}

	public void ShowFlare() {
		animator.SetTrigger("Flare");
		timeSinceLastFlare = 0;
	}

	public void SetColor(Color color) {
		imageFlare.color = color; 
	}
}
