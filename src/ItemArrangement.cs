// The game's own placement of the pickups along the waypoints, missing from the first commit
// (called by RoadInfo.buildItems with the level's waypoint ids and styles).
using UnityEngine;
using System.Collections.Generic;

public class ItemArrangement
{
	public static void BuildItem_NitroX2(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, List<KartItem> lstItems, Vector3[] tmpPos)
	{
	}

	public static void BuildItem_Accelerator(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, List<KartItem> lstItems, Vector3[] tmpPos)
	{
	}

	public static void BuildItem_Nitro(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
	}

	public static void BuildItem_Coin(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
	}

	public static void BuildItem_GhostNitro(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
	}
}
