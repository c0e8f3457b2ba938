/*
 * Fires the animator's Attention trigger on request and, on Reset, clears any pending trigger and
 * restores the scale captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAttention : MonoBehaviour 
{
	public Animator animator = null;
	private Vector3 initialScale;

	private void Awake()
	{
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		initialScale = rectTransform.localScale;
	}

	public void PlayAttention(bool force = false)
	{
		if (force)
		{
			animator.ResetTrigger("Attention");
		}

		animator.SetTrigger("Attention");
	}

	public void Reset()
	{
		animator.ResetTrigger("Attention");

		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		rectTransform.localScale = initialScale;

	}

}
