/*
 * A level-selection tile that shows one level's name, lock state, completion checkmark, best time,
 * requested time and, for levels with a leaderboard, the player's rank. Setting levelNr stores the
 * number, writes the name label, resets the cached "shown" values and works out whether the level
 * is a racing level and whether it is completed. levelManager must already be assigned at that
 * point, because the setter queries it. UpdateLabels then runs every frame and rewrites labels
 * only when their values change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNode : MonoBehaviour {
	[HideInInspector]
	public LevelManager levelManager;

	public RectTransform rectTransform;

	private int levelNr_;

	public bool ShowsLocked;

	public Image imageCheckmark;

	/// <summary>
	/// These cache what the labels currently show; -1 means nothing is shown yet, so the next
	/// UpdateLabels writes the label.
	/// </summary>
	private int currentShownRacingRank;
	private int currentShownStatisticValue;
	private float currentShownRequestedTime;
	private bool isCompletedRacingLevel;
	private bool isRacingLevel;

	public Image[] colorUpdateImages;
	public Text[] colorUpdateTexts;

	public Image imageTime;
	public Image imageRacingBackground;
	public Image imageRank;
	public Text labelRank;

	public Text labelRequestedTimeOrPosition;

	public Text labelTime;

	public Text labelName;

	public Image imageRequestedTimeOrPosition;

	public Image lockSymbol;

	public LevelNode() {
	}

	/// <summary>
	/// Null entries in either array are skipped.
	/// </summary>
	public void SetColor(Color color) {
		foreach (Image image in colorUpdateImages) {
			if (image != null) {
				image.color = color;
			}
		}
		foreach (Text text in colorUpdateTexts) {
			if (text != null) {
				text.color = color;
			}
		}
	}

	public int levelNr {
		get {return levelNr_;}
		set {
			levelNr_ = value;
			if (levelNr == 0){
				labelName.text = "Tutorial";
			}else{
				labelName.text = "Level " + levelNr_;
			}

			Level l = levelManager.GetLevelWithNr (value);

			currentShownRacingRank = -1;
			currentShownStatisticValue = -1;
			currentShownRequestedTime = -1;
			// A level that the manager cannot find counts as non-racing, so later code can use l
			// freely whenever isCompletedRacingLevel is true.
			isRacingLevel = l != null && l.HasLeaderboard;
			isCompletedRacingLevel = isRacingLevel && levelManager.IsLevelCompleted (value);

			imageRank.gameObject.SetActive (isCompletedRacingLevel);
			labelRank.gameObject.SetActive (isCompletedRacingLevel);
			// "-" is a placeholder until a rank arrives from the leaderboard.
			if (isCompletedRacingLevel)
				labelRank.text = "-";
		}
	}

	void Start() {
		UpdateLabels ();
	}

	// Update is called once per frame
	void Update () {
		UpdateLabels ();
	}

	void HideStats() {
		labelTime.gameObject.SetActive (false);
		labelRequestedTimeOrPosition.gameObject.SetActive (false);
		imageTime.gameObject.SetActive (false);
		imageRequestedTimeOrPosition.gameObject.SetActive (false);
		imageCheckmark.gameObject.SetActive (false);
		lockSymbol.gameObject.SetActive (false);
        imageRank.gameObject.SetActive(false);
        imageRank.gameObject.SetActive(false);
        imageRacingBackground.gameObject.SetActive(false);
        labelRank.gameObject.SetActive(false);
	}

	/// <summary>
	/// Racing levels show the time whenever they are unlocked. Other levels show the requested time
	/// only while unlocked and not completed, and the checkmark only once completed.
	/// </summary>
	void ShowStats(bool unlocked, bool completed) {
		labelTime.gameObject.SetActive (completed || (unlocked && isRacingLevel));
		labelRequestedTimeOrPosition.gameObject.SetActive (!completed && unlocked && !isRacingLevel);
		imageTime.gameObject.SetActive (completed || (unlocked && isRacingLevel));
		imageRequestedTimeOrPosition.gameObject.SetActive (!completed && unlocked && !isRacingLevel);
		imageCheckmark.gameObject.SetActive (completed & !isRacingLevel);
		lockSymbol.gameObject.SetActive (!unlocked);
        imageRank.gameObject.SetActive(unlocked && isRacingLevel);
        labelRank.gameObject.SetActive(unlocked && isRacingLevel);
        imageRacingBackground.gameObject.SetActive(isRacingLevel);
	}

	public void UpdateLabels() {
		// Level 0 is the tutorial: all stats are hidden and only the completion checkmark can
		// appear.
		if (levelNr == 0) {
			HideStats ();
			imageCheckmark.gameObject.SetActive (levelManager.IsLevelCompleted (0));
		} else {
			Level l = levelManager.GetLevelWithNr (levelNr);

			int curStatisticValue = GameEngineSingleton<GameProfile>.Instance.GetLevelStatisticValue (levelNr);
			// The leaderboard value replaces the local one only if it is up to date and larger,
			// e.g. local 0 and received 1500 shows 1500.
			if (isCompletedRacingLevel && l.HasUpToDateLeaderboard () && l.receivedStatisticValue > curStatisticValue) {
				curStatisticValue = l.receivedStatisticValue;
			}
			// Only increases are written. On the first frame, a value of 0 beats the cached -1,
			// shows "-", and is then cached.
			if (curStatisticValue > currentShownStatisticValue) {
				if (curStatisticValue > 0) {
					float time = StatisticConverter.GetTimeFromStatisticValue (curStatisticValue);
					labelTime.text = time.ToString ("F");
				} else {
					labelTime.text = "-";
				}

				currentShownStatisticValue = curStatisticValue;
			}


			float requestedTime = levelManager.GetRequestedTimeForLevel (levelNr);
			// The cached -1 forces the first write; after that, the label changes only when the
			// manager returns a different time.
			if (requestedTime != currentShownRequestedTime) {
				labelRequestedTimeOrPosition.text = requestedTime.ToString ("F");
				currentShownRequestedTime = requestedTime;
			}
			

			bool completed = levelManager.IsLevelCompleted (levelNr);
			bool unlocked = levelManager.IsLevelUnlocked (levelNr);

			ShowStats (unlocked, completed);

			// The rank is fetched only once per levelNr assignment. A zero-based receivedPosition
			// of 0 displays as "1", and afterwards the cache is no longer -1, so polling stops.
			if (isCompletedRacingLevel && currentShownRacingRank == -1) {
				if (l.HasLeaderboard) {
				if (l.HasUpToDateLeaderboard ()) {
					currentShownRacingRank = l.receivedPosition + 1;
						labelRank.text = currentShownRacingRank.ToString ();
					} else {
                        if (l.IsBusyWithLeaderboard())
                        {
                            //If we are still busy with updating the leaderboard, we do nothing
                            //It should be updated when the callback comes in
                            //Therefore, we do not have to set a timer
                        } else
                        {
                            //If it has become outdated, we update it.
                            //It will show its outdated rank meanwhile
                            l.UpdateLeaderboard();
                        }

					}
				}
			} else if (isRacingLevel && !isCompletedRacingLevel) {
				// An unfinished racing level shows "-" for rank and time every frame, overwriting
				// any time written above.
				labelRank.text = "-";
				labelTime.text = "-";
			}


		}

	}

}
