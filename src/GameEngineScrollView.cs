using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls its ScrollRect to the beginning (top left) of the content, at once or over
/// scrollDuration seconds.
/// </summary>
public class GameEngineScrollView : MonoBehaviour
{
	public enum ScrollTo
	{
		Beginning
	}

	public ScrollRect scrollRect;
	public float scrollDuration = 0.25f;

	Vector2 scrollFrom;
	Vector2 scrollTarget;
	float scrollTime = 0.0f;
	bool isScrolling = false;

	public void Awake()
	{
		if (scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
		}
	}

	public void Scroll(ScrollTo to, bool animated)
	{
		if (scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
			if (scrollRect == null)
			{
				return;
			}
		}

		// Normalized (0, 1) is the top left of the content.
		Vector2 target = new Vector2(0.0f, 1.0f);
		scrollRect.StopMovement();

		if (!animated || scrollDuration <= 0.0f)
		{
			isScrolling = false;
			scrollRect.normalizedPosition = target;
			return;
		}

		scrollFrom = scrollRect.normalizedPosition;
		scrollTarget = target;
		scrollTime = 0.0f;
		isScrolling = true;
	}

	public void Update()
	{
		if (!isScrolling)
		{
			return;
		}

		scrollTime += Time.deltaTime;
		float t = Mathf.Clamp01(scrollTime / scrollDuration);
		scrollRect.normalizedPosition = Vector2.Lerp(scrollFrom, scrollTarget, t);
		if (t >= 1.0f)
		{
			isScrolling = false;
		}
	}
}
