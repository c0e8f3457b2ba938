using UnityEngine;

public class Test : MonoBehaviour {
	float rot3dnow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Turns 10 degrees every frame, so the spin speed depends on the frame rate.
		transform.rotation = Quaternion.AngleAxis(10f, transform.up) * transform.rotation;
	}
}
