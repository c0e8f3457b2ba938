/*
 * Scrolls a ScrollRect horizontally in a loop, jumping back to the start near the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingText : MonoBehaviour
{
    ScrollRect scrollRect;
    public float speed = 5f;

    void Awake ()
    {
        scrollRect = GetComponent<ScrollRect>();
    }
	
	void Update ()
    {
       // speed is the number of seconds per pass: 5 advances 0.2 per second and wraps after about
       // five seconds.
       scrollRect.horizontalNormalizedPosition += Time.deltaTime / speed;

	   if (scrollRect.horizontalNormalizedPosition >= 0.999)
	   {
	       scrollRect.horizontalNormalizedPosition = 0f;
	   }
    }
}
