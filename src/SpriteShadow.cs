/*
 * Each frame, lays the shadow flat at height 0.1 under this object, turned to match its Y
 * rotation.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
	public Transform spriteShadow;

	void Start () {
		
	}

	void Update () {

		spriteShadow.position = new Vector3 (transform.position.x, 0.1f, transform.position.z);
		spriteShadow.rotation = Quaternion.Euler (90f, transform.rotation.eulerAngles.y, 0f);
	}
}
