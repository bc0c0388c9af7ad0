/// <summary>
/// Game Center identifiers for the high-score leaderboard and 27 achievements, matching GPGSIds
/// member for member; unlike those opaque IDs, each value is a readable dotted string that groups
/// an achievement by series and tier number.
/// </summary>
public static class GameCenterIds {
	// GameCenter
	public const string leaderboard_high_scores = "io.teltavio.dunkz.leaderboard.highscores";

	/// <summary>
	/// Tier numbers rise with the threshold in the name: tier1 is 50 points, tier2 100, tier3 200,
	/// tier4 300 and tier5 400, so a tier is an ordinal position, not a score.
	/// </summary>
	public const string achievement_score__50_points = "io.teltavio.dunkz.achievement.score.tier1";
	public const string achievement_score__100_points = "io.teltavio.dunkz.achievement.score.tier2";
	public const string achievement_score__200_points = "io.teltavio.dunkz.achievement.score.tier3";
	public const string achievement_score__300_points = "io.teltavio.dunkz.achievement.score.tier4";
	public const string achievement_score__400_points = "io.teltavio.dunkz.achievement.score.tier5";
	/// <summary>
	/// Fire-shoot tiers map 10, 25, 50, 100 and 250 to tier1 through tier5; tier numbering restarts
	/// at 1 for each series.
	/// </summary>
	public const string achievement_10_fire_shoots = "io.teltavio.dunkz.achievement.fire.shoots.tier1";
	public const string achievement_25_fire_shoots = "io.teltavio.dunkz.achievement.fire.shoots.tier2";
	public const string achievement_50_fire_shoots = "io.teltavio.dunkz.achievement.fire.shoots.tier3";
	public const string achievement_100_fire_shoots = "io.teltavio.dunkz.achievement.fire.shoots.tier4";
	public const string achievement_250_fire_shoots = "io.teltavio.dunkz.achievement.fire.shoots.tier5";
	/// <summary>
	/// The in-a-row achievement is its own straight.fire.shoots series, so it is tier1 even though
	/// a 10 fire shoots achievement already exists above.
	/// </summary>
	public const string achievement_10_fire_shoots_in_a_row = "io.teltavio.dunkz.achievement.straight.fire.shoots.tier1";
	/// <summary>
	/// Named beat_it but keyed as beat.highscore, and it has no tier suffix.
	/// </summary>
	public const string achievement_beat_it = "io.teltavio.dunkz.achievement.beat.highscore";
	public const string achievement_15_buzzer_shoots = "io.teltavio.dunkz.achievement.buzzer.shoots.tier1";
	public const string achievement_20_swish = "io.teltavio.dunkz.achievement.swish.tier1";
	/// <summary>
	/// Chance tiers map 1, 5 and 10 to tier1 through tier3.
	/// </summary>
	public const string achievement_1_second_chance = "io.teltavio.dunkz.achievement.chances.tier1";
	public const string achievement_5_second_chances = "io.teltavio.dunkz.achievement.chances.tier2";
	public const string achievement_10_second_chances = "io.teltavio.dunkz.achievement.chances.tier3";
	/// <summary>
	/// Dribble tiers map 1000, 2000 and 3000 to tier1 through tier3.
	/// </summary>
	public const string achievement_1000_dribbles = "io.teltavio.dunkz.achievement.dribbles.tier1";
	public const string achievement_2000_dribbles = "io.teltavio.dunkz.achievement.dribbles.tier2";
	public const string achievement_3000_dribbles = "io.teltavio.dunkz.achievement.dribbles.tier3";
	/// <summary>
	/// Shoot tiers map 500, 1000 and 2000 to tier1 through tier3.
	/// </summary>
	public const string achievement_500_shoots = "io.teltavio.dunkz.achievement.shoots.tier1";
	public const string achievement_1000_shoots = "io.teltavio.dunkz.achievement.shoots.tier2";
	public const string achievement_2000_shoots = "io.teltavio.dunkz.achievement.shoots.tier3";
	/// <summary>
	/// Game-count tiers map 10, 30, 60 and 100 to tier1 through tier4.
	/// </summary>
	public const string achievement_10_games = "io.teltavio.dunkz.achievement.games.tier1";
	public const string achievement_30_games = "io.teltavio.dunkz.achievement.games.tier2";
	public const string achievement_60_games = "io.teltavio.dunkz.achievement.games.tier3";
	public const string achievement_100_games = "io.teltavio.dunkz.achievement.games.tier4";
}
