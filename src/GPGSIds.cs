/// <summary>
/// Holds six compile-time string constants, five named as achievements and one as a leaderboard, so
/// callers refer to these identifiers by constant name instead of repeating the literals.
/// </summary>
public static class GPGSIds {
	public const string achievement_you_are_now_a_gold_tycoon = "YOUR_ACHIEVEMENT_ID_1";
	public const string achievement_keep_digging_to_become_a_seasoned_miner = "YOUR_ACHIEVEMENT_ID_2";
	public const string leaderboard_gold_rush_the_game = "YOUR_LEADERBOARD_ID";
	public const string achievement_greenhorn = "YOUR_ACHIEVEMENT_ID_3";
	public const string achievement_keeping_going_you_are_half_way_to_a_gold_tycoon = "YOUR_ACHIEVEMENT_ID_4";
	public const string achievement_youve_become_a_seasoned_miner = "YOUR_ACHIEVEMENT_ID_5";
}
