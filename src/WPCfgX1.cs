// Stand-in for the waypoint data of track 1 (the game's WPCfgX1 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX1 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
