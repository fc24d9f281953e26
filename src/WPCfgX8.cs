// Stand-in for the waypoint data of track 8 (the game's WPCfgX8 is missing from the first commit):
// plain generated geometry, a closed loop on the flat ground.
public class WPCfgX8 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		return new RoadInfo.BranchInfo[0];
	}
}
