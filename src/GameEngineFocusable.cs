using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explicit neighbours for moving the focus with a controller or remote, where the automatic
/// layout-based navigation picks the wrong element.
/// </summary>
public class GameEngineFocusable : MonoBehaviour
{
	public Selectable navigationUp;
	public Selectable navigationDown;

	public void SetNavigationUp(Selectable selectable)
	{
		navigationUp = selectable;
	}

	public void SetNavigationDown(Selectable selectable)
	{
		navigationDown = selectable;
	}
}
