/*
 * Holds the sprite parts of one vehicle (body, driver, rear wheels and front wheel) and applies
 * visibility, tint and wheel behavior to all of them together. Each part is read for a
 * SpriteRenderer, and each wheel for a Wheel component.
 */
using UnityEngine;

//==========================================================================
public class Vehicle : MonoBehaviour {
	
	// members
	public bool CanWheelie;
	public Transform[] rearWheels;
	public Transform frontWheel;
	public GameObject Body;
	public GameObject Driver;
	public AudioSource audio;
	
	//---------------------------------------------------------------
	public void Show(bool show) {
		Body.SetActive(show);
		
		for (int i=0; i<rearWheels.Length; i++) {
			Transform rw = rearWheels[i];
			rw.gameObject.SetActive(show);
		}
		
		frontWheel.gameObject.SetActive (show);
		
		Driver.SetActive(show);
	}

	//---------------------------------------------------------------
	public bool IsShowing() {
		// Visibility is judged from the front wheel alone, because Show switches all parts
		// together.
		return frontWheel.gameObject.GetActive();
	}
	
	//---------------------------------------------------------------
	public void SetColor(Color color) {
		SpriteRenderer sr = null;
		foreach (Transform rw in rearWheels) {
			sr = rw.gameObject.GetComponent<SpriteRenderer>();
			sr.color = color;
		}
		
		sr = frontWheel.gameObject.GetComponent<SpriteRenderer>();
		sr.color = color;
		
		sr = Body.GetComponent<SpriteRenderer>();
		sr.color = color;
		
		sr = Driver.GetComponent<SpriteRenderer>();
		sr.color = color;
	}

	//---------------------------------------------------------------
	public void WheelsTakeOff() {
		// Sends every wheel flying off with its own random spin and velocity; ResetWheels puts
		// them back.
		foreach (Transform rw in rearWheels) {
			Wheel wheel = rw.gameObject.GetComponent<Wheel>();
			wheel.TakeOff();
		}
		
		Wheel wheelF = frontWheel.gameObject.GetComponent<Wheel>();
		wheelF.TakeOff();
	}

	//---------------------------------------------------------------
	public void ResetWheels() {
		foreach (Transform rw in rearWheels) {
			Wheel wheel = rw.gameObject.GetComponent<Wheel>();
			wheel.Reset();
		}
		
		Wheel wheelF = frontWheel.gameObject.GetComponent<Wheel>();
		wheelF.Reset();
	}
}
