/// <summary>
/// Holds string identifiers for the game's achievements and leaderboards as compile-time constants,
/// so code refers to a name instead of repeating the raw string. There are 41 entries: 30 prefixed
/// achievement_ and 11 prefixed leaderboard_. Each weekday has both a race achievement and a race
/// leaderboard. Further achievements cover step and meter milestones, rookie, expert and master
/// tiers for combos and story, and collecting hands. Other leaderboards cover story, arcade and the
/// lucky and unlucky hand. Because const values are copied into every caller at compile time,
/// changing one requires rebuilding all code that uses it.
/// </summary>
public static class EM_GPGSIds
{
	public const string achievement_first_steps = "ACHIEVEMENT_FIRST_STEPS_ID";

	public const string achievement_right_handed = "ACHIEVEMENT_RIGHT_HANDED_ID";

	public const string leaderboard_race_sunday = "LEADERBOARD_RACE_SUNDAY_ID";

	public const string leaderboard_race_saturday = "LEADERBOARD_RACE_SATURDAY_ID";

	public const string leaderboard_lucky_hand = "LEADERBOARD_LUCKY_HAND_ID";

	public const string achievement_race_wednesday = "ACHIEVEMENT_RACE_WEDNESDAY_ID";

	public const string achievement_hands_collector = "ACHIEVEMENT_HANDS_COLLECTOR_ID";

	public const string achievement_story_expert = "ACHIEVEMENT_STORY_EXPERT_ID";

	public const string achievement_100_steps = "ACHIEVEMENT_100_STEPS_ID";

	public const string achievement_race_tuesday = "ACHIEVEMENT_RACE_TUESDAY_ID";

	public const string achievement_lightning_adept = "ACHIEVEMENT_LIGHTNING_ADEPT_ID";

	public const string achievement_story_rookie = "ACHIEVEMENT_STORY_ROOKIE_ID";

	public const string leaderboard_race_tuesday = "LEADERBOARD_RACE_TUESDAY_ID";

	public const string achievement_left_handed = "ACHIEVEMENT_LEFT_HANDED_ID";

	public const string achievement_combo_master = "ACHIEVEMENT_COMBO_MASTER_ID";

	public const string achievement_race_saturday = "ACHIEVEMENT_RACE_SATURDAY_ID";

	public const string leaderboard_race_friday = "LEADERBOARD_RACE_FRIDAY_ID";

	public const string leaderboard_race_wednesday = "LEADERBOARD_RACE_WEDNESDAY_ID";

	public const string achievement_combo_rookie = "ACHIEVEMENT_COMBO_ROOKIE_ID";

	public const string achievement_race_friday = "ACHIEVEMENT_RACE_FRIDAY_ID";

	public const string achievement_1000_steps = "ACHIEVEMENT_1000_STEPS_ID";

	public const string leaderboard_race_monday = "LEADERBOARD_RACE_MONDAY_ID";

	public const string achievement_10000_steps = "ACHIEVEMENT_10000_STEPS_ID";

	public const string achievement_story_master = "ACHIEVEMENT_STORY_MASTER_ID";

	public const string achievement_1000_meters = "ACHIEVEMENT_1000_METERS_ID";

	public const string achievement_race_sunday = "ACHIEVEMENT_RACE_SUNDAY_ID";

	public const string achievement_falling_expert = "ACHIEVEMENT_FALLING_EXPERT_ID";

	public const string leaderboard_story = "LEADERBOARD_STORY_ID";

	public const string achievement_hands_master = "ACHIEVEMENT_HANDS_MASTER_ID";

	public const string achievement_100_meters = "ACHIEVEMENT_100_METERS_ID";

	public const string achievement_race_thursday = "ACHIEVEMENT_RACE_THURSDAY_ID";

	public const string achievement_teleport_master = "ACHIEVEMENT_TELEPORT_MASTER_ID";

	public const string leaderboard_race_thursday = "LEADERBOARD_RACE_THURSDAY_ID";

	public const string achievement_explosion_specialist = "ACHIEVEMENT_EXPLOSION_SPECIALIST_ID";

	public const string achievement_race_master = "ACHIEVEMENT_RACE_MASTER_ID";

	public const string leaderboard_unlucky_hand = "LEADERBOARD_UNLUCKY_HAND_ID";

	public const string achievement_combo_expert = "ACHIEVEMENT_COMBO_EXPERT_ID";

	public const string achievement_10000_meters = "ACHIEVEMENT_10000_METERS_ID";

	public const string leaderboard_arcade = "LEADERBOARD_ARCADE_ID";

	public const string achievement_race_monday = "ACHIEVEMENT_RACE_MONDAY_ID";

	public const string achievement_story_completed = "ACHIEVEMENT_STORY_COMPLETED_ID";
}
