/*
 * Deactivates its GameObject as soon as Awake runs.
 */
using UnityEngine;

public class SetDeactiveOnAwake : MonoBehaviour {

	void Awake () 
	{
		gameObject.SetActive (false);
	}

}
