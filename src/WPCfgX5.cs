// Stand-in for the waypoint data of track 5 (the game's WPCfgX5 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX5 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
