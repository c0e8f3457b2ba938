/*
 * Handles the finish line. The first trigger entry marks the driver as finished, saves stats,
 * plays the goal animation, sound and fireworks, and reopens coin adding. It submits the score
 * unless invulnerability was used on a level with a leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class Goal : MonoBehaviour {
	
	public Animator animator;
	
	public Driver driver;
	
	public AudioPlayer audioPlayer;
	public AudioClip clipFinished;
	
	public Stats stats;
	public LevelManager levelManager;
	public Firework firework;
	public SpriteRenderer imageFlag;

	public void OnTriggerEnter(Collider other)
	{
		// HasFinished stops later entries from repeating all of this, and Driver.Reset clears it
		// for the next run.
		if(driver.HasFinished == false)
		{
			driver.HasFinished = true;
			
			stats.SaveResult();
			
			animator.SetTrigger("GoalTouched");
			
			audioPlayer.PlayOneShot(clipFinished, 1f, 1f);
			
			bool submitScoreToLeaderboard = true;
			if(driver.didGetInvulnerable)
			{
				if(levelManager.lastPlayedLevel.HasLeaderboard)
				{
					submitScoreToLeaderboard = false;
				}
			}

			
			if(submitScoreToLeaderboard)
			{
				levelManager.SaveAndSubmitLastScore();
			}
			
			firework.gameObject.SetActive(true);
			
			GameProfile.Instance.UnlockCoinsIn(0f);
		}
	}
	
	public void SetColor(Color color)
	{
		imageFlag.color = color;
	}
	
	/// <summary>
	/// Moves the goal up to y 250, off the screen.
	/// </summary>
	public void MoveFromScreen()
	{
		Vector3 pos = transform.position;
		pos.y = 250f;
		transform.position = pos;
	}
}
