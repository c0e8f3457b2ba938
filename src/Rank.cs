/*
 * Defines XP-based ranks and leagues in an asset and turns a total XP value into a rank, progress
 * and league. xpToRank finds the rank by scanning cumulative thresholds, and the relative XP and
 * the span to the next rank come from that rank's entry. GetRankInfo combines these with the
 * league whose rankTo bound lies above the rank. Each rank lookup first calls ValidateData, so the
 * rank list has at least two entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Rank
{	
	/// <summary>
	/// Total XP at which this rank begins; xpToRank reads these in index order and stops at the
	/// first one above the XP.
	/// </summary>
	public int xpRequired;
	/// <summary>
	/// Width of this rank's XP span, used as the progress divisor; it is stored here, not computed
	/// from neighbouring thresholds.
	/// </summary>
	public int relativeXpRequiredForNextRank;	
}

[System.Serializable]
public class League
{
	public int rankFrom;
	public int rankTo;
	public Sprite sprite;
	public string name;
	public int achievementIndex;	
}

public class RankInfo
{	
	public int rank;
	public int xpRelativeToRank;
	public int xpRequiredForNextRank;
	public double xpRequiredForNextRankPercent;
	public League league;
}

[System.Serializable]
[CreateAssetMenu(fileName="RankDefinition", menuName="Zendator/Create Rank Definition", order=1)]
public class RankDefinition : ScriptableObject
{
	public List<League> leagues;
	public List<Rank> ranks;
    
    public int maxRank
    {
        get
        {
            ValidateData();
			// ValidateData keeps at least two ranks, so this is the last index and is never below
			// 1.
			return Mathf.Max (ranks.Count - 1, 1);
        }
    }

    public void ValidateData()
    {
        if (ranks == null)
            ranks = new List<Rank>(); 
        
        // Fewer than two ranks replaces the whole list, dropping a single defined rank, with the
        // same zero-XP Rank instance added twice.
        if (ranks.Count < 2)
        {
            ranks = new List<Rank>();

            Rank rank = new Rank();

            rank.xpRequired = 0;
            rank.relativeXpRequiredForNextRank = 0;

            ranks.Add(rank);
            ranks.Add(rank);
        }
    }

    public void OnEnable()
    {
        ValidateData();
    }

	public void UpdateRankDefinition()
	{
		// intentionally left empty
	}

    public int xpToRank(int xp)
    {       
        ValidateData();

        // Returns the index before the first threshold above xp: with thresholds 0, 100 and 250,
        // xp 150 gives 1 and xp 99 gives 0. XP at or past the last threshold gives maxRank.
        for (int i = 1; i < ranks.Count; i++)
        {
            if (xp < ranks[i].xpRequired)
                return i - 1;
        }

		return Mathf.Max(maxRank, 1);
    }

    public int xpRelativeToRank(int xp)
    {                    
        ValidateData();

        int rank = xpToRank(xp);

        return xp - ranks[rank].xpRequired;
    }

    public int xpRequiredForNextRank(int xp)
    {                         
        ValidateData();

        int rank = xpToRank(xp);

        return ranks[rank].relativeXpRequiredForNextRank;
    }

	public League GetLeague(int rank)
	{
		for (int i = 0; i < leagues.Count; i++) {
			// rankTo is exclusive: with rankTo 10 and 20, rank 9 gets the first league, rank 10
			// the second, and ranks past every bound fall to the last league.
			if (rank >= leagues [i].rankTo)
				continue;

			return leagues [i];
		}

		return leagues[leagues.Count - 1];
	}

    public RankInfo GetRankInfo(int xp)
    {        
        ValidateData();

		RankInfo info = new RankInfo ();
		info.rank = xpToRank (xp);

		// The top rank has no next rank, so progress is reported as complete.
		if (info.rank >= maxRank) {		
			info.xpRelativeToRank = xpRelativeToRank (xp);
			info.xpRequiredForNextRank = 0;
			info.xpRequiredForNextRankPercent = 1.0;
		} else {
			info.xpRelativeToRank = xpRelativeToRank (xp);
			info.xpRequiredForNextRank = xpRequiredForNextRank (xp);
			// For example, 50 XP into a rank whose span is 150 gives about 0.333.
			info.xpRequiredForNextRankPercent = (double)info.xpRelativeToRank / (double)info.xpRequiredForNextRank;
		}

		info.league = GetLeague (info.rank);

		return info;
    }
}
