/*
 * Logs each swipe's direction from SwipeDetector.OnSwipe, unsubscribing on destroy to release the
 * static event.
 */
using UnityEngine;

public class SwipeLogger : MonoBehaviour 
{
	void Awake()
	{
		SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
	}

	void OnDestroy()
	{
		SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
	}

	void SwipeDetector_OnSwipe (SwipeData data)
	{
		Debug.Log("Swipe in Direction: " + data.Direction.ToString());
	}
}
