// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_KUANGYEDUSHI (the game's WPCfgX4 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX4 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(660f, 50f, 40f, 10f);
		return roadData;
	}
}
