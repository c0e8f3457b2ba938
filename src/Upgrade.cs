/*
 * Marks one upgrade slot, with image alpha recording its state: 1 for owned, 0.2 for available but
 * not owned, 0.025 for hidden.
 */
using UnityEngine;
using UnityEngine.UI;

//==========================================================================
public class Upgrade : MonoBehaviour {
	
	public Image image;
	
	//---------------------------------------------------------------
	private Color colorHide = new Color(0,0,0,0);
	
	//---------------------------------------------------------------
	public void SetOwned(bool owned, Color color) {
		color.a = owned ? 1f : 0.2f;
		image.color = color;
	}
	
	//---------------------------------------------------------------
	public bool IsOwned() {
		// Ownership is read back from alpha, so only SetOwned(true, …) makes this true.
		return (image.color.a == 1f);
	}

	//---------------------------------------------------------------
	public void Hide(Color color) {
		color.a = 0.025f;
		image.color = color;
	}
}
