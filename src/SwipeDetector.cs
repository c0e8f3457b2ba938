using System;
using UnityEngine;

/// <summary>
/// Reports a swipe when the mouse button (or finger) is released at least minDistanceForSwipe
/// pixels from where it went down. The direction is the one the pointer moved, along the axis it
/// moved most.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
	public static event Action<SwipeData> OnSwipe;

	public float minDistanceForSwipe = 20f;

	Vector2 downPosition;
	bool isDown;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isDown = true;
			downPosition = GetPointerPosition();
		}

		if (isDown && Input.GetMouseButtonUp(0))
		{
			isDown = false;
			DetectSwipe(downPosition, GetPointerPosition());
		}
	}

	void DetectSwipe(Vector2 start, Vector2 end)
	{
		float deltaX = end.x - start.x;
		float deltaY = end.y - start.y;
		if (Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY) < minDistanceForSwipe)
		{
			return;
		}

		SwipeDirection direction;
		if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
		{
			direction = deltaX > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		}
		else
		{
			direction = deltaY > 0 ? SwipeDirection.Up : SwipeDirection.Down;
		}

		SwipeData swipeData = new SwipeData();
		swipeData.StartPosition = start;
		swipeData.EndPosition = end;
		swipeData.Direction = direction;

		if (OnSwipe != null)
		{
			OnSwipe(swipeData);
		}
	}

	static Vector2 GetPointerPosition()
	{
		Vector3 position = Input.mousePosition;
		return new Vector2(position.x, position.y);
	}
}
