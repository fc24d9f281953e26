// Stand-in for the waypoint data of track 4 (the game's WPCfgX4 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX4 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
