using UnityEngine;

public class LaneScroller : MonoBehaviour
{
	private float scrollDistance = 0;
	
	/// <summary>
	/// The speed of the lane scrolling.
	/// </summary>
	private const float scrollSpeed = 4;
	
	/// <summary>
	/// Puts more distance to the distance left to scroll.
	/// </summary>
	/// <param name="distance">Distance change.</param>
	public void ScrollDown(float distance)
	{
		// Requests accumulate, so two wraps before scrolling finishes scroll 7.
		scrollDistance += distance;
	}
	
	/// <summary>
	/// Scrolls down the lane until distance left to scroll is smaller or equal to 0.
	/// </summary>
	public void Update()
	{
		if (scrollDistance > 0)
		{
			// Makes a change on y position of the lane.
			Vector3 position = transform.position;
			// Lanes scroll at 4 units per second, so a 3.5 drop takes about 0.875 s.
			float movementSpeed = scrollSpeed * Time.deltaTime;
			position.y -= movementSpeed;
			
			transform.position = position;
			
			// The last step can overshoot and leave a negative remainder. The next request is
			// reduced by that amount.
			scrollDistance -= movementSpeed;
		}
	}
}
