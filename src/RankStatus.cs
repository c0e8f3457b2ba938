/*
 * Shows a rank number and its league sprite on a label and an image, then picks a font by the
 * text's length.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankStatus : MonoBehaviour {

	public Text labelRank;        
	public Image imageRank;
	public Font fontBig;
	public Font fontSmall;

    public void SetRank(RankInfo rankInfo)
    {		
        labelRank.text = ""+rankInfo.rank;        
        imageRank.sprite = rankInfo.league.sprite;
		UpdateFont ();
    }

	public void SetRank(int rank)
	{
		League league = GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetLeague (rank);

		labelRank.text = ""+rank;        
		imageRank.sprite = league.sprite;
		UpdateFont ();
	}

	public void SetRank()
	{
		League league = GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetLeague (1);

		labelRank.text = "---";        
		imageRank.sprite = league.sprite;
		UpdateFont ();
	}

	public void UpdateFont()
	{
		// More than two characters, such as "100" or the "---" placeholder, use the small font;
		// "99" uses the big one.
		if (labelRank.text.Length > 2)
			labelRank.font = fontSmall;
		else
			labelRank.font = fontBig;
	}
}
