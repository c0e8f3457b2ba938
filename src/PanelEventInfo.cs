/*
 * Builds a prize table for one event and later fills in leaderboard names. SetEventConfiguration
 * clears the table's content and adds one row per prize, in order. Each row gets a rank starting
 * at 1 and a WAITING placeholder name. It then records the rank bound and scrolls to the top.
 * UpdateLeaderboard reads the cached entries for the event's leaderboard, resets every row to the
 * placeholder and writes display names into rows whose rank has a prize. It therefore needs
 * SetEventConfiguration to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class PanelEventInfo : MonoBehaviour
{
    public Text labelEventName;
    public EventPrizeMoney prefabPrizeMoney;
    public GameEngineScrollView scrollViewTable;
    public ScrollRect scrollRectTable;
    private int maxRank;

    private EventConfiguration eventConfiguration;

    public void SetEventConfiguration(EventConfiguration _eventConfiguration)
    {
        eventConfiguration = _eventConfiguration;

        // Old rows are removed first, so child index i stays the row for rank i+1, which
        // UpdateLeaderboard relies on.
        GameEngineMisc.DestroyChildGameObjects(scrollRectTable.content.transform, true, true, true);
        int rank = 1;
        if (eventConfiguration.Prizes != null)
        {
            foreach (var pair in eventConfiguration.Prizes)
            {
                EventPrizeMoney prizeRow = Instantiate(prefabPrizeMoney.gameObject, scrollRectTable.content.transform).GetComponent<EventPrizeMoney>();
                prizeRow.labelRank.text = "" + rank;
                prizeRow.labelPrize.SetVirtualCurrency("CN", pair);
                prizeRow.labelName.text = "WAITING...";

                ++rank;
            }
        }

        // maxRank is one past the last rank with a prize; with three prizes rank ends at 4, so ranks
        // 1 to 3 get a name.
        maxRank = rank;

        scrollViewTable.Scroll(GameEngineScrollView.ScrollTo.Beginning, true);
    }

    public void UpdateLeaderboard()
    {
        var leaderboardResults = GameEngineSingleton<PlayerAccount>.Instance.GetCachedLeaderboardEntries(eventConfiguration.Leaderboard);
        // Without cached entries the rows keep whatever names they already show.
        if (leaderboardResults != null)
        {
            foreach (Transform child in scrollRectTable.content.transform)
            {
                var prizeRow = child.GetComponent<EventPrizeMoney>();
                prizeRow.labelName.text = "WAITING...";
            }

            foreach (var result in leaderboardResults.entries)
            {
                // Position is treated as a 1-based rank. Position 2 maps to child index 1, and
                // positions at or above maxRank have no prize row and are skipped.
                if (result.position < maxRank)
                {
                    var prizeRow = scrollRectTable.content.transform.GetChild(result.position - 1).GetComponent<EventPrizeMoney>();
                    prizeRow.labelName.text = result.userDisplayName;
                }
            }
        }
    }
}
