/*
 * Hides the MeshRenderer on its object at Awake while leaving the object active; that renderer
 * must be present.
 */
using UnityEngine;

public class SetMeshDeactiveOnAwake : MonoBehaviour {

	void Awake () 
	{
		GetComponent<MeshRenderer>().enabled = false;
	}

}
