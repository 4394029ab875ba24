/// <summary>
/// Holds seven achievement identifiers and one leaderboard identifier as compile-time constants;
/// being const, their values are copied into callers when compiled, so edits require rebuilding
/// dependent code.
/// </summary>
public static class GPGSConstants {
	public const string achievement_ = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public const string achievement__ = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public const string achievement___ = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public const string achievement____ = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public const string achievement_____ = "ACHIEVEMENT_ID_PLACEHOLDER_5";
	public const string achievement______ = "ACHIEVEMENT_ID_PLACEHOLDER_6";
	public const string achievement__z = "ACHIEVEMENT_ID_PLACEHOLDER_7";
	public const string leaderboard__ = "LEADERBOARD_ID_PLACEHOLDER";
}
