// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_HUANGYUAN (the game's WPCfgX3 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX3 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(620f, 55f, 40f, 10f);
		return roadData;
	}
}
