/*
 * Scrolls a ScrollRect on the same object vertically while the named input buttons are held.
 */
using UnityEngine;

public class ScrollRectController : MonoBehaviour {

	/// <summary>
	/// Normalized units per second: the default 0 leaves the view still until set, and 0.5 takes
	/// two seconds to cross the full range.
	/// </summary>
	public float speed = 0f;
    public string scrollUp = "UIScrollUp";
    public string scrollDown = "UIScrollDown";

    UnityEngine.UI.ScrollRect scrollRect;	

    void Start ()
    {
        scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
	}

	// Update is called once per frame
    void Update ()
    {        
        var input = GameEngineSingleton<GameEngineInput>.Instance;

        if (input.GetButton(scrollUp))
            scrollRect.verticalNormalizedPosition += Time.deltaTime * speed;

        if (input.GetButton(scrollDown))
            scrollRect.verticalNormalizedPosition -= Time.deltaTime * speed;
    }
}
