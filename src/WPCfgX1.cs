// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.Type_HUAGONGCHANG (the game's WPCfgX1 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX1 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(640f, 60f, 40f, 10f);
		return roadData;
	}
}
