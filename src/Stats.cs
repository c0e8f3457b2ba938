/*
 * Keeps the race clock on the heads-up display and shows tutorial hint text. Reset must be called
 * with a Starter before the clock can run. Update then adds frame time only while that Starter
 * reports the race started and the Driver is driving, unfinished and not halted. Once SaveResult
 * marks the result, the clock stops for good. The label shows either elapsed time or time left
 * against the level's requested time, depending on the stored countdown setting.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

//==========================================================================
public class Stats : MonoBehaviour {

	public Text labelTime;
	public Driver driver;
	public LevelManager levelManager;
	public Image imageInsurance;
	
	public float time;
	public int resultStatisticValue;
	public int reactionTimeStatisticValue;

	private bool savedResult;

	private Starter starter;
	
	private float requestedTime;

	// tutorial
	public Text labelTutorial;
	TutorialTrigger activeTutorialTrigger;
	
	private float timeShown;

	// animation
	//==========================================================================
	public Animator blinkAnimator;

	//---------------------------------------------------------------
	void ShowTime(bool showRequested) {
		// In countdown mode on leaderboard levels the label is left untouched, so the "Race!" text
		// set by Reset stays visible.
		bool show = true;
		if (!showRequested) {
			timeShown = time;
		} else {
			if (levelManager.activeLevel.HasLeaderboard) {
				show = false;
			}
			// Remaining time against the level target. For example, requested 30 and elapsed 12.5
			// gives 17.5, and once elapsed passes 30 the value stays at 0 instead of going
			// negative.
			timeShown = requestedTime - time;
			if (timeShown < 0f) {
				timeShown = 0f;
			}
		}
		
		if (show) {
			// "F" prints fixed-point with the current culture's default decimal count, for example
			// 17.50.
			labelTime.text = timeShown.ToString ("F");
		}
	}
	
	//---------------------------------------------------------------
	void Update() {
		if (starter != null) {
			if (starter.IsRaceStarted()) {
				if (!driver.HasFinished) {
					if (driver.AllowDrive) {
						if (!driver.IsHalted) {
							if (!savedResult) {
								time += Time.deltaTime;
								// The countdown setting is read from stored preferences every
								// frame; its default of false means elapsed time is shown.
								ShowTime(GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyUsesCountdown, false));
							}
						}
					}
				}
			}
		}

		// Runs every frame, even before a race, so a visible hint keeps following its trigger as
		// the camera moves.
		UpdateTutorialTextPosition();
	}
	
	//---------------------------------------------------------------
	public void ShowTimer(bool show) {
		labelTime.gameObject.SetActive(show);
	}

	//---------------------------------------------------------------
	public void ShowInsurance(bool show) {
		imageInsurance.gameObject.SetActive(show);
	}

	//---------------------------------------------------------------
	public void Reset(Starter starter) {
		this.starter = starter;
		time = 0f;
		// Must be read before ShowTime(true), which subtracts from it. ShowTime is forced into
		// countdown form here, so the label starts at the full requested time.
		requestedTime = levelManager.GetRequestedTimeForLevel(levelManager.activeLevel.levelNr);
		ShowTime(true);
		savedResult = false;
		ShowTimer(!levelManager.activeLevel.IsTutorial);
		if (levelManager.activeLevel.HasLeaderboard) {
			labelTime.text = "Race!";
		}
		HideTutorialText();
		blinkAnimator.Play("StatsAnimation");
		
		bool insured = GameEngineSingleton<GameProfile>.Instance.IsInsured();
		ShowInsurance(insured);
	}

	//---------------------------------------------------------------
	public void SaveResult() {
		// The label shows the time converted back from the stored value, so it matches the
		// recorded result rather than the raw float.
		resultStatisticValue = StatisticConverter.GetStatisticValueFromTime(time);
		savedResult = true;
		labelTime.text = StatisticConverter.GetTimeFromStatisticValue(resultStatisticValue).ToString ("F");
	}

	//---------------------------------------------------------------
	public void SetReactionTime() {
		reactionTimeStatisticValue = StatisticConverter.GetStatisticValueFromTime(time);
	}
	
	//---------------------------------------------------------------
	public void SetColor(Color color) {
		SpriteRenderer[] srs = transform.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sr in srs) {
			sr.color = color;
		}
		
		// GetComponentsInChildren skips inactive objects by default, so the three labels below are
		// also set directly to reach them while hidden.
		Text[] labels = transform.GetComponentsInChildren<Text>();
		foreach (Text label in labels) {
			label.color = color;
		}
		
		labelTutorial.color = color;
		imageInsurance.color = color;
		labelTime.color = color;
	}

	//---------------------------------------------------------------
	public void ShowTutorialText(TutorialTrigger trigger) {
		labelTutorial.gameObject.SetActive (true);
		labelTutorial.text = trigger.tutorialText;
		activeTutorialTrigger = trigger;
		UpdateTutorialTextPosition();
	}
	
	//---------------------------------------------------------------
	public void HideTutorialText() {
		labelTutorial.gameObject.SetActive (false);
		activeTutorialTrigger = null;
	}
	
	//---------------------------------------------------------------
	private void UpdateTutorialTextPosition() {
		if (labelTutorial.gameObject.GetActive()) {
			if (activeTutorialTrigger != null) {
				Vector3 pos = activeTutorialTrigger.TextPosition.transform.position;
				// Only the trigger's height is used; x is forced to world 0 before conversion to a
				// screen point, which becomes the label position.
				pos.x = 0; // center x
				Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
				labelTutorial.rectTransform.position = screenPos;
			}
		}
	}
}
