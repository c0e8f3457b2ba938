/*
 * Records the object's world position and Euler rotation when Start runs.
 */
using UnityEngine;

public class SaveTransformOnStart : MonoBehaviour {

	public Vector3 position;
	public Vector3 rotation;

	void Start () {

		position = transform.position;
		rotation = transform.rotation.eulerAngles;
	}

}
