/*
 * Shows a game mode's promotion text, filling in a live countdown, and hides itself once the
 * promotion has ended. Configure clears the mode and the end time. ConfigureBadge then parses the
 * end time as UTC and refreshes the label every half second through UpdateBadge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameModeBadge : MonoBehaviour 
{
	public string id;
	public Text labelText;

	private PlayerAccountTitleDataGameMode mode = null;
	public DateTime promotionEnd = DateTime.MinValue;

	public void Configure()
	{
		mode = null;
		promotionEnd = DateTime.MinValue;
	}

	public void ConfigureBadge()
	{
		// Cancelling first keeps repeated calls from stacking several refresh loops.
		CancelInvoke("UpdateBadge");

		if (mode == null)
		{	
			gameObject.SetActive(false);
			return;
		}
		
		if (!string.IsNullOrEmpty(mode.promotionTime))
		{
			promotionEnd = DateTime.Parse(mode.promotionTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
		}
		
		gameObject.SetActive(true);
		
		InvokeRepeating("UpdateBadge", 0, 0.5f); 
		UpdateBadge();
	}
	
	public void UpdateBadge()
	{
		int seconds = 0;
		if (promotionEnd != DateTime.MinValue)
		{
			TimeSpan ts = promotionEnd - DateTime.UtcNow;
			// The cast drops fractions, so with 0.9 s left the badge already hides.
			int secondsRemaining = (int)ts.TotalSeconds;
			if (secondsRemaining <= 0)
			{
				gameObject.SetActive(false);
				return;
			}

			seconds = secondsRemaining;
		}

		string text = mode.promotionText;
		// Without an end time, seconds stays 0 and the text is shown without replacing #TIME#.
		if (seconds > 0)
		{
			string time = string.Empty;
			TimeSpan countdown = TimeSpan.FromSeconds(seconds);
			
			// Example: 90061 seconds is 1 day, 1 h, 1 min and 1 s, shown as "1 Day, 01:01:01"; two
			// days or more use "Days".
			if (countdown.Days > 1)
			{
				time = string.Empty + countdown.Days + " Days, " + countdown.Hours.ToString("00") + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
			}
			else if (countdown.Days == 1)
			{
				time = "1 Day, " + countdown.Hours.ToString("00") + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
			}
			else
			{
				time = string.Empty + countdown.Hours.ToString("00") + ":" + countdown.Minutes.ToString("00") + ":" + countdown.Seconds.ToString("00");
			}
									
			text = text.Replace("#TIME#", time);
		}
		
		labelText.text = text;		
	}
}
