/// <summary>
/// Level progress achievements count up to their level; special ones match an exact value.
/// </summary>
public enum AchievementType {
	LevelProgress,
	Special
}
