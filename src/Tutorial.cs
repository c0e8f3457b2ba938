/*
 * Links the child tutorial triggers to the HUD and the driver. Awake collects the triggers and
 * gives each one a back-reference. A trigger reports contact through OnTriggered, which shows its
 * text and may halt the driver.
 */
using UnityEngine;

//==========================================================================
public class Tutorial : MonoBehaviour {

	public Stats stats;
	public Driver driver;
	
	//---------------------------------------------------------------
	TutorialTrigger[] triggers;
	/// <summary>
	/// Write-only; it forwards the manager to every trigger, so it relies on Awake having filled
	/// the array first.
	/// </summary>
	public LevelManager levelManager {
		set {
			for (int i=0; i<triggers.Length; i++) {
				TutorialTrigger t = triggers[i];
				t.levelManager = value;
			}
		}
	}
	
	//---------------------------------------------------------------
	void Awake() {
		// Only triggers present when Awake runs are found, and inactive children are skipped by
		// this default call.
		triggers = transform.GetComponentsInChildren <TutorialTrigger>();
		for (int i=0; i<triggers.Length; i++) {
			TutorialTrigger t = triggers[i];
			t.tutorial = this;
		}
	}
	
	//---------------------------------------------------------------
	public void OnTriggered(TutorialTrigger trigger) {
		stats.ShowTutorialText(trigger);
		if (trigger.haltType == TriggerHaltType.OnContact) {
			// Halting also freezes the Stats clock, because Stats.Update checks IsHalted.
			driver.IsHalted = true;
		}
	}
	
	//---------------------------------------------------------------
	public void Reset() {
		for (int i=0; i<triggers.Length; i++) {
			TutorialTrigger t = triggers[i];
			t.Reset();
		}
	}

	//---------------------------------------------------------------
	public bool ActivateStartTriggers() {
		// Activates every OnStart trigger; the result is true if at least one exists and false if
		// there are none.
		bool triggered = false;
		for (int i=0; i<triggers.Length; i++) {
			TutorialTrigger t = triggers[i];
			if (t.haltType == TriggerHaltType.OnStart) {
				t.Activate();
				triggered = true;
			}
		}
		return triggered;
	}
}
