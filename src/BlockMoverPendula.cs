/*
 * Swings midBlock's local z angle back and forth between -maxAngle and +maxAngle, and optionally
 * moves block up and down along local y, on each physics step after StartMoving. Awake calls Reset
 * first, then records block's starting y, which together with 0 bounds the up-and-down travel.
 */
using UnityEngine;

public class BlockMoverPendula : MonoBehaviour 
{
	public SpriteRenderer blockSprite;

	public bool canMove = false;

	public float moveSpeed = 5.0f;
	public float maxAngle = 90.0f;
	public Transform midBlock;
	public Transform block;
	private Vector3 positionVector;
	private float blockInitialPositionY;

	public float pulsateSpeed;
	public bool pulsateFromMiddle;

	private float startRotateVectorZ;

	private ProgressDirection progressDirection;

	private Vector3 rotateVector = Vector3.zero;
	private Vector3 vHelper = Vector3.zero;

	private enum ProgressDirection 
	{
		Forward,
		Backward
	}

	private void Awake()
	{
		Reset();
		blockInitialPositionY = block.localPosition.y;
		positionVector = block.localPosition;

		if (pulsateFromMiddle)
		{
			positionVector.y = 0.0f;
			// Starting from the middle puts block at y 0 with the speed negated, so a positive
			// pulsateSpeed first heads back toward the starting y.
			pulsateSpeed *= -1.0f;

		}

		startRotateVectorZ = transform.rotation.z;
	}

	public void Reset()
	{
		rotateVector.z = 0.0f;
		midBlock.localRotation = Quaternion.Euler(rotateVector);
		canMove = false;
	}

	public void StartMoving()
	{
		canMove = true;
	}


	public void FixedUpdate() 
	{

		if (canMove)
		{
			rotateVector.z += moveSpeed * Time.deltaTime;
			if (rotateVector.z > maxAngle)
			{
				rotateVector.z = maxAngle;
				// Flipping the sign of moveSpeed reverses the swing; Reset leaves the sign as it
				// was, so a restarted swing keeps its last direction.
				moveSpeed *= -1.0f;
			}
			else if (rotateVector.z < - maxAngle)
			{
				rotateVector.z = -maxAngle;
				moveSpeed *= -1.0f;
			}

			midBlock.localRotation = Quaternion.Euler(rotateVector);

			if (pulsateSpeed != 0.0f)
			{
				positionVector.y += pulsateSpeed * Time.deltaTime;

				// Travel is bounded by 0 and the starting y: with a starting y of -2 and
				// pulsateSpeed 1, block rises to 0, turns, returns to -2 and turns again.
				if (positionVector.y >= 0.0f)
				{
					positionVector.y = 0.0f;
					pulsateSpeed *= -1.0f;
				}
				else if (positionVector.y <= blockInitialPositionY)
				{
					positionVector.y = blockInitialPositionY;
					pulsateSpeed *= -1.0f;
				}

				block.localPosition = positionVector;
			}
		}


	}
}
