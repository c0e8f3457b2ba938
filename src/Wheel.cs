/*
 * A vehicle wheel that can detach and fly off under simple physics of its own. TakeOff gives it a
 * random spin and launch velocity, and Update then moves it each frame. Reset returns it to the
 * local position captured at Start.
 */
using UnityEngine;

//==========================================================================
public class Wheel : MonoBehaviour
{
	// members
	private Vector2 speed;
	private float rotateSpeed;
	private bool takenOff = false;
	private Vector3 initialLocalPos;
	
	// public properties
	//---------------------------------------------------------------
	public void TakeOff() {
		// Integer Range, so the spin is a whole number of degrees per second from -360 to 359.
		rotateSpeed = Random.Range(-360, 360);
		// Horizontal speed is -30 to 30 and upward speed is 10 to 20 world units per second.
		speed = new Vector2(Random.Range(-30f, 30f), Random.Range(10f, 20f));
		takenOff = true;
	}
	
	//---------------------------------------------------------------
	private void Start() {
		initialLocalPos = transform.localPosition;
	}
	
	//---------------------------------------------------------------
	public void Reset() {
		transform.localPosition = initialLocalPos;
		takenOff = false;
		// Sets the world rotation to identity, not the local rotation.
		transform.rotation = Quaternion.identity;
	}
	
	//---------------------------------------------------------------
	private void Update() {

		if (takenOff) {
			transform.Rotate (0f, 0f, rotateSpeed * Time.deltaTime);
			
			// A constant downward pull of 5 units per second squared. For example, a wheel
			// launched at 15 upward stops rising after 3 seconds.
			speed.y -= 5f * Time.deltaTime;
			
			Vector3 pos = transform.position;
			
			pos.x += speed.x * Time.deltaTime;
			pos.y += speed.y * Time.deltaTime;
			
			transform.position = pos;
		}
	}
}
