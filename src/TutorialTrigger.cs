/*
 * Notifies a tutorial when a collider enters this trigger and later dismisses it through the level
 * manager. Activate reports to the tutorial and sets isTriggered and isActive; Update counts
 * timeVisible from then on and, once minTimeVisible is reached, calls Deactivate when the omitType
 * condition holds. isTriggered blocks repeat activation until Reset clears it, and isActive blocks
 * repeat deactivation. The tutorial and levelManager fields are hidden in the inspector, so they
 * need to be set from code before the trigger fires.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    private bool isTriggered;
    private bool isActive;
    private float timeVisible;
    public string tutorialText;
    public GameObject TextPosition;
    public TriggerOmitType omitType;
    public TriggerHaltType haltType = TriggerHaltType.OnContact;
    [HideInInspector]
    public Tutorial tutorial;
    public float minTimeVisible;
    public bool NoActivateOnTouch;
    [HideInInspector]
    public LevelManager levelManager;

    public void OnTriggerEnter(Collider other)
    {
        if (!this.isTriggered)
        {
            // With NoActivateOnTouch set, an entry while mouse button 0 is held is ignored, but
            // the trigger stays unfired so a later entry can still activate it.
            if (this.NoActivateOnTouch && Input.GetMouseButton(0))
            {
                return;
            }
            // OnStart triggers never activate from contact; only a direct call to Activate fires
            // them.
            if ((this.haltType != TriggerHaltType.OnStart) && !this.isTriggered)
            {
                this.Activate();
            }
        }
    }

    public void Activate()
    {
        this.tutorial.OnTriggered(this);
        this.isActive = true;
        this.isTriggered = true;
    }

    public void Deactivate()
    {
        this.levelManager.DeactivateTrigger(this);
        this.isActive = false;
    }

    public void Reset()
    {
        this.isTriggered = false;
        this.timeVisible = 0f;
        this.isActive = false;
    }

    public void Update()
    {
        // timeVisible keeps counting after deactivation until Reset, but the cleared isActive
        // stops further Deactivate calls.
        if (this.isTriggered)
        {
            this.timeVisible += Time.deltaTime;
            if (this.isActive && (this.timeVisible >= this.minTimeVisible))
            {
                switch (this.omitType)
                {
                    case TriggerOmitType.Touch:
                        if (Input.GetMouseButtonDown(0))
                        {
                            this.Deactivate();
                        }
                        break;

                    case TriggerOmitType.Release:
                        if (!Input.GetMouseButton(0))
                        {
                            this.Deactivate();
                        }
                        break;

                    // TimeOnly deactivates on the first frame timeVisible reaches minTimeVisible;
                    // None has no case, so Update never deactivates it.
                    case TriggerOmitType.TimeOnly:
                        this.Deactivate();
                        break;
                }
            }
        }
    }
}
