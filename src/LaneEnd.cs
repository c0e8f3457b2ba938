/*
 * Extends the demo track from this object's parent when a "Driver"-tagged collider enters, at most
 * once per 2.5 seconds.
 */
using UnityEngine;

public class LaneEnd : MonoBehaviour
{
    public DemoTrack demoTrack;

    private float timeSinceLastTrigger;

    // Update is called once per frame
    private void Update()
    {
        timeSinceLastTrigger += Time.deltaTime;
    }
    public void OnTriggerEnter(Collider other)
    {
        // The timer starts at zero, so entries during the first 2.5 seconds are also ignored.
        if (timeSinceLastTrigger > 2.5 && other.gameObject.CompareTag("Driver"))
        {
            
            Transform parent = transform.parent;
            demoTrack.Extend(parent);
            timeSinceLastTrigger = 0;
        }

    }
}
