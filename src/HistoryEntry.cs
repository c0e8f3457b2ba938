/*
 * Shows one past match: the score line, result text and background colour, and the opponent's
 * avatar loaded from a URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryEntry : MonoBehaviour {
	
	public Color colorWin;
	public Color colorLose;
	public Color colorDraw;
	
	public Image imageBackground;
	public Text textResult;
	
	public Text labelName;
	public Image imageProfile;
	
	public string playerID;
	public string avatarURL;
	public Text labelScore;
	public Button buttonViewProfile;
	
	/// <summary>
	/// Result 0 is a loss, 1 a draw and 2 a win; any other value leaves the colour and text as they
	/// were. A score of 3 against 1 shows "3 : 1".
	/// </summary>
	public void SetResult (int result, int score, int scoreOp) 
	{
		labelScore.text = "" + score + " : " + scoreOp;
        if (result == 0)
        {
            imageBackground.color = colorLose;
            textResult.text = "LOSE";
        }
        if (result == 1)
        {
            imageBackground.color = colorDraw;
            textResult.text = "DRAW";
        }
        if (result == 2)
        {
            imageBackground.color = colorWin;
            textResult.text = "WIN";
        }
    }
	
	public void UpdateProfile () 
	{
		if(avatarURL != null)
		{
			// The sprite is set only when the request returns one and imageProfile still exists.
			GameEnginePlayerAccount<PlayerAccount>.GetAvatarFromURL(avatarURL, (Sprite result) =>
			{
				if(result != null)
				{
					if (imageProfile != null)
					{
						imageProfile.sprite = result;
					}
				}
			});
		}
	}
	
}
