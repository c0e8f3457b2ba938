/*
 * Spins the object around the vertical axis at speed degrees per second while bobbing it around
 * its starting height.
 */
using UnityEngine;

public class Marker : MonoBehaviour {

	public float animationHeight = 0.5f;
	public float speed = 360f;

	private float initialY;
	private float heightPingPong;

	// Use this for initialization
	void Start () {
		initialY = transform.position.y;
	}
	
	void Update () {
		transform.RotateAround (transform.position, Vector3.up, speed * Time.deltaTime);
		heightPingPong = Mathf.PingPong (Time.time, animationHeight);
		Vector3 pos = transform.position;
		// PingPong runs from 0 to animationHeight, so 0.5 gives offsets of -0.25 to +0.25.
		pos.y = initialY + heightPingPong - animationHeight / 2;
		transform.position = pos;
	}

}
