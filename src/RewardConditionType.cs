/// <summary>
/// Reward conditions; RateApp jumps to 100, and the members after it follow as 101 to 107.
/// </summary>
public enum RewardConditionType
{
    NoCondition,
    LikeFacebook,
    LikeTwitter,
    WatchVideo,
    RateApp = 100,
    TestCondition1,
    TestCondition2,
    TestCondition3,
    GamesPlayed,
    TutorialStarted,
    TutorialFinished,
    OpenedRewardMenu
}
