/*
 * Grows and shrinks this object uniformly between its starting x scale and maxScale at scaleSpeed
 * units per second, on each physics step after StartMoving. Reset stops it, restores the starting
 * scale and makes the next change a growth.
 */
using UnityEngine;

public class BlockScaler : MonoBehaviour 
{

	public float maxScale;
	public float scaleSpeed;

	private enum ScaleDirection 
	{
		Up,
		Down
	}

	private ScaleDirection scaleDirection;
	private Vector3 initialScale;
	private Vector3 vHelper;
	private bool canMove;

	private void Awake()
	{
		initialScale = transform.localScale;

	}

	public void Reset()
	{
		canMove = false;
		transform.localScale = initialScale;
		scaleDirection = ScaleDirection.Up;
	}

	public void StartMoving()
	{
		canMove = true;

	}

	public void FixedUpdate()
	{
		if (canMove)
		{
			float tempScale = transform.localScale.x;

			switch (scaleDirection)
			{
			case ScaleDirection.Up:
				{
					tempScale += scaleSpeed * Time.deltaTime;
					if (tempScale >= maxScale)
					{
						tempScale = maxScale;
						scaleDirection = ScaleDirection.Down;
					}

					break;
				}
			case ScaleDirection.Down:
				{
					tempScale -= scaleSpeed * Time.deltaTime;
					if (tempScale <= initialScale.x)
					{
						tempScale = initialScale.x;
						scaleDirection = ScaleDirection.Up;
					}
					break;
				}
			}

			// All three axes get the x value, so a starting scale that is not uniform becomes
			// uniform on the first step; with start 1, maxScale 1.5 and scaleSpeed 0.5, each way
			// takes one second.
			vHelper.x = tempScale;
			vHelper.y = tempScale;
			vHelper.z = tempScale;
			transform.localScale = vHelper;

		}

	}


}
