/// <summary>
/// Holds achievement and leaderboard ID strings for the two play modes as compile-time constants,
/// with achievements in 30, 60 and 120 point tiers per mode. Because they are const, each value is
/// copied into the calling code at compile time, so changing one means rebuilding the code that
/// uses it.
/// </summary>
public static class Leaderboard {
	public const string achievement_up_down_mode_score_30_points = 
	"ACHIEVEMENT_UP_DOWN_30_ID";
	
	public const string achievement_up_down_mode_score_60_points = 
	"ACHIEVEMENT_UP_DOWN_60_ID";
	
	public const string leaderboard_vertical_mode = 
	"LEADERBOARD_VERTICAL_ID";
	
	public const string achievement_left_right_mode_score_30_points = 
	"ACHIEVEMENT_LEFT_RIGHT_30_ID";
	
	public const string leaderboard_horizontal_mode = 
	"LEADERBOARD_HORIZONTAL_ID";
	
	public const string achievement_left_right_mode_score_60_points = 
	"ACHIEVEMENT_LEFT_RIGHT_60_ID";
	
	public const string achievement_left_right_mode_score_120_points = 
	"ACHIEVEMENT_LEFT_RIGHT_120_ID";
	
	public const string achievement_up_down_mode_score_120_points = 
	"ACHIEVEMENT_UP_DOWN_120_ID";
}

/// <summary>
/// Repeats all eight names of Leaderboard with the same values, so callers can use either class; an
/// ID edited in one class has to be edited in the other to keep them equal.
/// </summary>
public static class Leaderboard_OC {
	public const string achievement_up_down_mode_score_30_points = 
	"ACHIEVEMENT_UP_DOWN_30_ID";
	public const string achievement_up_down_mode_score_60_points = 
	"ACHIEVEMENT_UP_DOWN_60_ID";
	public const string leaderboard_vertical_mode = 
	"LEADERBOARD_VERTICAL_ID";
	public const string achievement_left_right_mode_score_30_points = 
	"ACHIEVEMENT_LEFT_RIGHT_30_ID";
	public const string leaderboard_horizontal_mode = 
	"LEADERBOARD_HORIZONTAL_ID";
	public const string achievement_left_right_mode_score_60_points = 
	"ACHIEVEMENT_LEFT_RIGHT_60_ID";
	public const string achievement_left_right_mode_score_120_points = 
	"ACHIEVEMENT_LEFT_RIGHT_120_ID";
	public const string achievement_up_down_mode_score_120_points = 
	"ACHIEVEMENT_UP_DOWN_120_ID";
}
