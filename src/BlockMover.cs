/*
 * Moves a sprite back and forth inside the area of a scaled background, or spins a pivot, on each
 * physics step once StartMoving is called. Awake measures how far the sprite may travel from its
 * starting local position. Reset places it at one end and chooses the first direction. FixedUpdate
 * advances it, calling MoveVertical for local x travel, MoveHorizontal for local y travel, or both
 * for Jump. At each end the direction flips and directionDelay pauses movement. Awake must run
 * before Reset, because Reset reads initialPosition and the travel limits.
 */
using UnityEngine;

public class BlockMover : MonoBehaviour 
{
	public SpriteRenderer blockSprite;

	public bool canMove = false;

	private Vector3 initialPosition;
	/// <summary>
	/// Local units the sprite may travel beyond initialPosition along x; Awake sets it only for
	/// Vertical and Jump, and the y limit below only for Horizontal and Jump.
	/// </summary>
	private float maxMoveDistanceX;
	private float maxMoveDistanceY;
	public float moveSpeed = 5.0f;
	public float jumpSpeedRatioXY = 1.0f;
	public BlockMoveDirection moveDirection;
	public Transform scaler;
	public Transform background;
	public Transform midBlock;

	public float directionDelay = 0.0f;
	/// <summary>
	/// Countdown in seconds; FixedUpdate moves nothing while it is above zero, and each end of
	/// travel sets it to directionDelay.
	/// </summary>
	private float timeBeforeContinue = 0.0f;

	public float rotateSpeed = 0.0f;
	public bool startInverse = false;

	private ProgressDirection progressDirectionX;
	private ProgressDirection progressDirectionY;

	/// <summary>
	/// Shared scratch angle: FixedUpdate uses its z as a per-step rotation delta, while Reset uses
	/// it as an absolute 0 or 180 degree angle, so it holds only its latest use.
	/// </summary>
	private Vector3 rotateVector = Vector3.zero;
	/// <summary>
	/// Scratch position; its z is never assigned and stays 0, so the local z written in FixedUpdate
	/// is always 0.
	/// </summary>
	private Vector3 vHelper = Vector3.zero;

	private enum ProgressDirection 
	{
		Forward,
		Backward
	}

	private void Awake()
	{
		initialPosition = blockSprite.transform.localPosition;

		switch (moveDirection)
		{
		case BlockMoveDirection.Vertical:
			{
				// defined with scaler size
				float backgroundWidth = blockSprite.sprite.rect.width*scaler.transform.localScale.x;
				float width =  blockSprite.sprite.rect.width;
				// Free travel is the scaled width minus the sprite's own width, in pixels,
				// converted to units: a 100 px wide sprite with scaler x scale 3 and 100 pixels
				// per unit gives (300 - 100) / 100 = 2 units.
				maxMoveDistanceX = (backgroundWidth-width)/blockSprite.sprite.pixelsPerUnit;
				break;
			}
		case BlockMoveDirection.Horizontal:
			{
				// defined with scaler size
				float backgroundHeight = blockSprite.sprite.rect.height*scaler.transform.localScale.y;
				float height =  blockSprite.sprite.rect.height;
				maxMoveDistanceY = (backgroundHeight-height)/blockSprite.sprite.pixelsPerUnit;
				break;
			}
		// Jump needs both limits because FixedUpdate runs both MoveVertical and MoveHorizontal for
		// it.
		case BlockMoveDirection.Jump:
			{
				// defined with scaler size
				float backgroundWidth = blockSprite.sprite.rect.width*scaler.transform.localScale.x;
				float width =  blockSprite.sprite.rect.width;
				maxMoveDistanceX = (backgroundWidth-width)/blockSprite.sprite.pixelsPerUnit;

				float backgroundHeight = blockSprite.sprite.rect.height*scaler.transform.localScale.y;
				float height =  blockSprite.sprite.rect.height;
				maxMoveDistanceY = (backgroundHeight-height)/blockSprite.sprite.pixelsPerUnit;
				break;
			}
		}
	}

	public void Reset()
	{
		// With startInverse the sprite starts at the far end, along y for Horizontal and along x
		// for every other mode, and both directions start Backward so it first heads toward
		// initialPosition.
		if (startInverse)
		{
			Vector3 vDir = initialPosition;
			if (moveDirection == BlockMoveDirection.Horizontal)
			{
				vDir.y += maxMoveDistanceY;

			}
			else
			{
				vDir.x += maxMoveDistanceX;
			}

			blockSprite.transform.localPosition = vDir;
			progressDirectionX = ProgressDirection.Backward;
			progressDirectionY = ProgressDirection.Backward;


		}
		else
		{
			blockSprite.transform.localPosition = initialPosition;
			progressDirectionX = ProgressDirection.Forward;
			progressDirectionY = ProgressDirection.Forward;
		}
		canMove = false;

		// A midBlock gets 180 degrees of z for an inverse start; without one, a self-rotating
		// block has its spin undone.
		if (midBlock!= null)
		{
			if (startInverse)
			{
				rotateVector.z = 180.0f;
			}
			else
			{
				rotateVector.z = 0.0f;
			}

			midBlock.rotation = Quaternion.Euler(rotateVector);
		}

		else if (rotateSpeed != 0.0f)
		{
			transform.rotation = Quaternion.identity;
		}

		// Clearing the pause lets movement begin on the first physics step after StartMoving.
		timeBeforeContinue = 0.0f;


	}

	public void StartMoving()
	{
		canMove = true;
	}

	/// <summary>
	/// Steps local y by moveSpeed times jumpSpeedRatioXY per second; on reaching either end it
	/// clamps there, reverses and starts the directionDelay pause. Example: moveSpeed 5, ratio 0.5
	/// and a 0.02 s step move 0.05 units per step.
	/// </summary>
	private void MoveHorizontal()
	{

		switch (progressDirectionY)
		{
		case ProgressDirection.Forward:
			{
				vHelper.y += moveSpeed * Time.deltaTime * jumpSpeedRatioXY;
				if (vHelper.y >= (initialPosition.y + maxMoveDistanceY))
				{
					vHelper.y = initialPosition.y + maxMoveDistanceY;
					progressDirectionY = ProgressDirection.Backward;
					timeBeforeContinue = directionDelay;

				}

				break;
			}
		case ProgressDirection.Backward:
			{
				vHelper.y -= moveSpeed * Time.deltaTime * jumpSpeedRatioXY;
				if (vHelper.y <= initialPosition.y)
				{
					vHelper.y = initialPosition.y;
					progressDirectionY = ProgressDirection.Forward;
					timeBeforeContinue = directionDelay;

				}
				break;
			}
		}

	}

	/// <summary>
	/// Same as MoveHorizontal but along local x and without jumpSpeedRatioXY, so in Jump mode the
	/// ratio sets y speed relative to x speed.
	/// </summary>
	private void MoveVertical()
	{

		switch (progressDirectionX)
		{
		case ProgressDirection.Forward:
			{
				vHelper.x += moveSpeed * Time.deltaTime;
				if (vHelper.x >= (initialPosition.x + maxMoveDistanceX))
				{
					vHelper.x = initialPosition.x + maxMoveDistanceX;
					progressDirectionX = ProgressDirection.Backward;
					timeBeforeContinue = directionDelay;

				}

				break;
			}
		case ProgressDirection.Backward:
			{
				vHelper.x -= moveSpeed * Time.deltaTime;
				if (vHelper.x <= initialPosition.x)
				{
					vHelper.x = initialPosition.x;
					progressDirectionX = ProgressDirection.Forward;
					timeBeforeContinue = directionDelay;

				}
				break;
			}
		}

	}
	
	public void FixedUpdate() 
	{
		// The countdown runs every step, even while canMove is false; with directionDelay 0.5 and
		// a 0.02 s step, about 25 steps pass without movement after each turn.
		timeBeforeContinue -= Time.deltaTime;

		if (canMove && (timeBeforeContinue <= 0.0f))
		{
			// Starting from the current position lets the Move methods continue from wherever the
			// last step or Reset left the sprite.
			vHelper.x = blockSprite.transform.localPosition.x;
			vHelper.y = blockSprite.transform.localPosition.y;


			switch (moveDirection)
			{
			case BlockMoveDirection.Vertical:
				{
					MoveVertical();
					break;
				}
			case BlockMoveDirection.Horizontal:
				{
					MoveHorizontal();
					break;
				}
			case BlockMoveDirection.Circle:
				{
					// Circle spins midBlock by moveSpeed degrees per second around z, with no end
					// limits.
					rotateVector.z = moveSpeed * Time.deltaTime;
					midBlock.Rotate(rotateVector);

					break;
				}
			case BlockMoveDirection.Jump:
				{
					MoveVertical();
					MoveHorizontal();
					break;
				}
			}

			if (rotateSpeed != 0.0f)
			{	
				// Self-rotation applies only when there is no midBlock, turning this object by
				// rotateSpeed degrees per second.
				if (midBlock == null)
				{
					rotateVector.z = rotateSpeed * Time.deltaTime;
					transform.Rotate(rotateVector);
				}

			}
	

			blockSprite.transform.localPosition = vHelper;
		}


	}

}
