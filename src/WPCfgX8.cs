// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.TYPE_TaiHu (the game's WPCfgX8 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground.
public class WPCfgX8 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[1];
		roadData[0].branch0 = CommAlg.mkStadium(720f, 60f, 40f, 10f);
		return roadData;
	}
}
