// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_TEST_X1 (the game's WPCfgX7 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX7 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(600f, 60f, 40f, 10f);
		return roadData;
	}
}
