/*
 * Deactivates its GameObject when Start runs, so its components' Awake and OnEnable still run
 * first.
 */
using UnityEngine;

public class SetDeactiveOnStart : MonoBehaviour {

	void Start () 
	{
		gameObject.SetActive (false);
	}

}
