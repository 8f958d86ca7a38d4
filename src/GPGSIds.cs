/// <summary>
/// Holds string identifiers as public constants, grouped by name into achievement and leaderboard
/// entries, so other code can reference them by name instead of repeating literals. Because the
/// fields are const, their values are compiled into the code that uses them, so a changed value
/// takes effect only in code rebuilt against it.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// A lone achievement identifier with no numeric suffix, separate from both numbered series
    /// below.
    /// </summary>
    public const string achievement = "ACHIEVEMENT_ID_PLACEHOLDER";
    public const string leaderboard_topscore = "LEADERBOARD_TOPSCORE_ID_PLACEHOLDER";
    /// <summary>
    /// The score-numbered identifiers cover 10 to 200 in steps of 10 but are declared out of
    /// numeric order, so pick each by name rather than by field order.
    /// </summary>
    public const string achievement_score_120 = "ACHIEVEMENT_SCORE_120_ID_PLACEHOLDER";
    /// <summary>
    /// The triple-underscore series (5, 10, 15, 20) is separate from the score series, and
    /// achievement___10 and achievement_score_10 hold different strings.
    /// </summary>
    public const string achievement___10 = "ACHIEVEMENT_10_ID_PLACEHOLDER";
    public const string achievement_score_110 = "ACHIEVEMENT_SCORE_110_ID_PLACEHOLDER";
    public const string achievement_score_50 = "ACHIEVEMENT_SCORE_50_ID_PLACEHOLDER";
    public const string achievement_score_180 = "ACHIEVEMENT_SCORE_180_ID_PLACEHOLDER";
    public const string achievement___15 = "ACHIEVEMENT_15_ID_PLACEHOLDER";
    public const string achievement_score_170 = "ACHIEVEMENT_SCORE_170_ID_PLACEHOLDER";
    public const string achievement_score_40 = "ACHIEVEMENT_SCORE_40_ID_PLACEHOLDER";
    public const string achievement___5 = "ACHIEVEMENT_5_ID_PLACEHOLDER";
    public const string achievement_score_160 = "ACHIEVEMENT_SCORE_160_ID_PLACEHOLDER";
    public const string achievement_score_30 = "ACHIEVEMENT_SCORE_30_ID_PLACEHOLDER";
    public const string achievement_score_90 = "ACHIEVEMENT_SCORE_90_ID_PLACEHOLDER";
    public const string achievement_score_150 = "ACHIEVEMENT_SCORE_150_ID_PLACEHOLDER";
    /// <summary>
    /// This is a second leaderboard identifier, holding a different string from
    /// leaderboard_topscore.
    /// </summary>
    public const string leaderboard_score = "LEADERBOARD_SCORE_ID_PLACEHOLDER";
    public const string achievement_score_20 = "ACHIEVEMENT_SCORE_20_ID_PLACEHOLDER";
    public const string achievement_score_80 = "ACHIEVEMENT_SCORE_80_ID_PLACEHOLDER";
    public const string achievement_score_60 = "ACHIEVEMENT_SCORE_60_ID_PLACEHOLDER";
    public const string achievement_score_140 = "ACHIEVEMENT_SCORE_140_ID_PLACEHOLDER";
    public const string achievement_score_190 = "ACHIEVEMENT_SCORE_190_ID_PLACEHOLDER";
    public const string achievement_score_10 = "ACHIEVEMENT_SCORE_10_ID_PLACEHOLDER";
    public const string achievement_score_70 = "ACHIEVEMENT_SCORE_70_ID_PLACEHOLDER";
    public const string achievement_score_130 = "ACHIEVEMENT_SCORE_130_ID_PLACEHOLDER";
    public const string achievement___20 = "ACHIEVEMENT_20_ID_PLACEHOLDER";
    public const string achievement_score_200 = "ACHIEVEMENT_SCORE_200_ID_PLACEHOLDER";
    public const string achievement_score_100 = "ACHIEVEMENT_SCORE_100_ID_PLACEHOLDER";
}
