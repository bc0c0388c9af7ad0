/// <summary>
/// Play Games Services identifiers for one leaderboard and 27 achievements, held as opaque constant
/// strings; every member here has a same-named constant in GameCenterIds, so moving between the two
/// classes keeps member names valid.
/// </summary>
public static class GPGSIds {
  /// <summary>
  /// Members are not grouped by series or tier; the fire-shoot achievements, for example, are
  /// spread across several lines.
  /// </summary>
  public const string achievement_50_fire_shoots = "CgkIzIuDkYsHEAIQCQ";
  public const string achievement_10_fire_shoots = "CgkIzIuDkYsHEAIQBw";
  public const string achievement_20_swish = "CgkIzIuDkYsHEAIQDw";
  public const string achievement_2000_shoots = "CgkIzIuDkYsHEAIQGA";
  public const string achievement_500_shoots = "CgkIzIuDkYsHEAIQFg";
  public const string achievement_score__200_points = "CgkIzIuDkYsHEAIQBA";
  public const string achievement_5_second_chances = "CgkIzIuDkYsHEAIQEQ";
  public const string achievement_1000_dribbles = "CgkIzIuDkYsHEAIQEw";
  public const string achievement_10_fire_shoots_in_a_row = "CgkIzIuDkYsHEAIQDA";
  public const string achievement_15_buzzer_shoots = "CgkIzIuDkYsHEAIQDg";
  public const string achievement_score__100_points = "CgkIzIuDkYsHEAIQAw";
  public const string achievement_250_fire_shoots = "CgkIzIuDkYsHEAIQCw";
  public const string achievement_30_games = "CgkIzIuDkYsHEAIQGg";
  public const string achievement_100_games = "CgkIzIuDkYsHEAIQHA";
  public const string achievement_100_fire_shoots = "CgkIzIuDkYsHEAIQCg";
  public const string achievement_beat_it = "CgkIzIuDkYsHEAIQDQ";
  public const string achievement_2000_dribbles = "CgkIzIuDkYsHEAIQFA";
  public const string achievement_1000_shoots = "CgkIzIuDkYsHEAIQFw";
  public const string achievement_score__50_points = "CgkIzIuDkYsHEAIQAg";
  public const string achievement_60_games = "CgkIzIuDkYsHEAIQGw";
  public const string achievement_score__400_points = "CgkIzIuDkYsHEAIQBg";

  /// <summary>
  /// The only leaderboard ID in this class; every other member is an achievement, so look entries
  /// up by name rather than by position.
  /// </summary>
  public const string leaderboard_high_scores = "CgkIzIuDkYsHEAIQAQ";

  /// <summary>
  /// The achievement list continues after the leaderboard entry, and these six complete the 27 that
  /// match GameCenterIds.
  /// </summary>
  public const string achievement_3000_dribbles = "CgkIzIuDkYsHEAIQFQ";
  public const string achievement_1_second_chance = "CgkIzIuDkYsHEAIQEA";
  public const string achievement_10_games = "CgkIzIuDkYsHEAIQGQ";
  public const string achievement_10_second_chances = "CgkIzIuDkYsHEAIQEg";
  public const string achievement_score__300_points = "CgkIzIuDkYsHEAIQBQ";
  public const string achievement_25_fire_shoots = "CgkIzIuDkYsHEAIQCA";
}
