/// <summary>
/// Holds string identifiers for achievements and leaderboards as constants, so call sites name a
/// field instead of repeating literal text. Eighteen fields are achievements, covering league,
/// tour, cup and season victories plus in-match feats such as goals, penalties and ball possession;
/// two are leaderboards. Field names mostly mirror their values, but
/// achievement_zendator_cup_victory holds ACHIEVEMENT_ID_CUP_VICTORY, so a search by value text
/// must use the value itself.
/// </summary>
public static class GPSIds
{
    public const string achievement_america_tour_victory = "ACHIEVEMENT_ID_AMERICA_TOUR_VICTORY";
    public const string achievement_us_league_victory = "ACHIEVEMENT_ID_US_LEAGUE_VICTORY";
    public const string achievement_first_goal = "ACHIEVEMENT_ID_FIRST_GOAL";
    public const string achievement_european_tour_victory = "ACHIEVEMENT_ID_EUROPEAN_TOUR_VICTORY";
    public const string achievement_womens_cup_victory = "ACHIEVEMENT_ID_WOMENS_CUP_VICTORY";
    public const string achievement_first_win = "ACHIEVEMENT_ID_FIRST_WIN";
    public const string achievement_penalty_goal = "ACHIEVEMENT_ID_PENALTY_GOAL";
    public const string leaderboard_world_rankings = "LEADERBOARD_ID_WORLD_RANKINGS";
    public const string leaderboard_skill_game = "LEADERBOARD_ID_SKILL_GAME";
    public const string achievement_german_league_victory = "ACHIEVEMENT_ID_GERMAN_LEAGUE_VICTORY";
    public const string achievement_three_goals_in_one_game = "ACHIEVEMENT_ID_THREE_GOALS_IN_ONE_GAME";
    public const string achievement_uk_league_victory = "ACHIEVEMENT_ID_UK_LEAGUE_VICTORY";
    public const string achievement_short_season_victory = "ACHIEVEMENT_ID_SHORT_SEASON_VICTORY";
    public const string achievement_full_season_victory = "ACHIEVEMENT_ID_FULL_SEASON_VICTORY";
    public const string achievement_zendator_cup_victory = "ACHIEVEMENT_ID_CUP_VICTORY";
    public const string achievement_spanish_league_victory = "ACHIEVEMENT_ID_SPANISH_LEAGUE_VICTORY";
    public const string achievement_ball_possession = "ACHIEVEMENT_ID_BALL_POSSESSION";
    public const string achievement_france_2016_victory = "ACHIEVEMENT_ID_FRANCE_2016_VICTORY";
    public const string achievement_medium_season_victory = "ACHIEVEMENT_ID_MEDIUM_SEASON_VICTORY";
    public const string achievement_five_goals_in_one_game = "ACHIEVEMENT_ID_FIVE_GOALS_IN_ONE_GAME";
}
