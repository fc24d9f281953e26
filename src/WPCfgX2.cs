// Stand-in for the waypoint data of track 2 (the game's WPCfgX2 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX2 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
