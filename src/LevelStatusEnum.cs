/// <summary>
/// State of one level in the level list.
/// </summary>
public enum LevelStatusEnum
{
	LOCKED,
	UNLOCKED,
	PASSED
}
