/*
 * Keeps this object at the bottom centre of the screen each frame after other updates, and tints
 * its material on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Firework : MonoBehaviour
{
	public Material material;

	public void LateUpdate()
	{
		Vector3 vBottomMiddle = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, 0, 0));
		transform.position = vBottomMiddle;
	}

	public void SetColor(Color color)
	{
		material.color = color;
	}


}
