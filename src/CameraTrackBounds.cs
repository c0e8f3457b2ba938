using UnityEngine;

/// <summary>
/// Sits on the camera, which follows the bike along the title track. Reset puts the camera back
/// at the start of the track, where it was when the scene began.
/// </summary>
public class CameraTrackBounds : MonoBehaviour
{
	Vector3 startPosition;
	bool hasStartPosition;

	void Awake()
	{
		RememberStartPosition();
	}

	public void Reset()
	{
		RememberStartPosition();
		transform.position = startPosition;
	}

	void RememberStartPosition()
	{
		if (!hasStartPosition)
		{
			startPosition = transform.position;
			hasStartPosition = true;
		}
	}
}
