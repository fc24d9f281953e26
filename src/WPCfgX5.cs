// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_BALI (the game's WPCfgX5 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX5 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(700f, 65f, 40f, 10f);
		return roadData;
	}
}
