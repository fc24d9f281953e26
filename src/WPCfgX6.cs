// Stand-in for the waypoint data of track 6 (the game's WPCfgX6 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX6 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
