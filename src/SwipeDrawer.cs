/*
 * Draws each swipe from the static SwipeDetector.OnSwipe event as a two-point LineRenderer line,
 * converting the screen start and end points through the main camera; OnDestroy unsubscribes so
 * the event drops the handler.
 */
using UnityEngine;

public class SwipeDrawer : MonoBehaviour 
{
	private LineRenderer lineRenderer;
	/// <summary>
	/// Camera distance used when projecting screen points; zero would place them at the camera
	/// itself.
	/// </summary>
	private float zOffset = 10;

	void Awake()
	{
		lineRenderer = GetComponent<LineRenderer>();
		SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
	}

	void OnDestroy()
	{
		SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
	}

	void SwipeDetector_OnSwipe (SwipeData data)
	{
		Vector3[] positions = new Vector3[2];
		
		positions[0] = Camera.main.ScreenToWorldPoint(new Vector3(data.StartPosition.x, data.StartPosition.y, zOffset));
		positions[1] = Camera.main.ScreenToWorldPoint(new Vector3(data.EndPosition.x, data.EndPosition.y, zOffset));

		lineRenderer.positionCount = 2;
		lineRenderer.SetPositions(positions);
	}
}
