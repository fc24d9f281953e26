/// <summary>
/// Level table names, level types and level states, as the level data, career and race scripts use them.
/// </summary>
public static class DBTableStrings
{
	public const string BaseLevelTable = "基础关卡";
	public const string ExpertLevelTable = "专家关卡";
}

/// <summary>
/// LevelData.LevelType: the same values as ToolsUtil.LEVEL_Type_*.
/// </summary>
public static class LevelTypeString
{
	public const int OccupationCarrer = 0;			//职业
	public const int DailyInvitationChallenge = 1;	//推荐
	public const int ChampionShipsChallenge = 2;	//锦标赛
	public const int DevelopmentType = 3;			//争霸赛
}

/// <summary>
/// A level's LevelState and ExpertLevelState: the same values as ToolsUtil.LEVEL_IsLock and the ones after it.
/// </summary>
public enum eLevelState
{
	lockState = 0,
	finish = 1,
	levelPassing = 2,
}

/// <summary>
/// LevelData.LevelType as the race scripts switch on it.
/// </summary>
public static class LevelType
{
	public const int Once = 0;
	public const int Month = 1;
}
