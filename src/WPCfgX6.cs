// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_ZHONGGUOFENG (the game's WPCfgX6 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX6 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(640f, 75f, 40f, 10f);
		return roadData;
	}
}
