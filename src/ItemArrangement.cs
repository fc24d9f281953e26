// The game's own placement of the pickups along the waypoints, missing from the first commit:
// RoadInfo.buildItems passes the level's waypoint ids (and styles) for each kind of item.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each item sits on its waypoint. A style of 2 or more puts a row of three across the road
/// there instead of one item in the middle.
/// </summary>
public class ItemArrangement
{
	// Pickups are small squares; a pad covers the middle of the road.
	public const float g_fPickupSize = 1.5f;
	public const float g_fPadSize = 7.0f;
	// Space between the items of a row, the same as between the karts on the start grid.
	public const float g_fRowSpacing = 3.5f;

	// The share of the nitro tank that a pickup fills, and the coins it gives.
	public const float g_fNitro = 0.25f;
	public const float g_fGhostNitro = 0.5f;
	public const float g_fAcceleratorNitro = 0.1f;
	public const float g_fCoin = 1.0f;

	public static void BuildItem_NitroX2(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		buildItems(pWpIDs, roadData, null, objCmd.Cmd_SuperNitro, 0, g_fPickupSize, true, lstItems, tmpPos);
	}

	public static void BuildItem_Accelerator(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		buildItems(pWpIDs, roadData, null, objCmd.Cmd_IncAccelerator, g_fAcceleratorNitro, g_fPadSize, false, lstItems, tmpPos);
	}

	public static void BuildItem_Nitro(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		buildItems(pWpIDs, roadData, pStyles, objCmd.Cmd_IncNitro, g_fNitro, g_fPickupSize, true, lstItems, tmpPos);
	}

	public static void BuildItem_Coin(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		buildItems(pWpIDs, roadData, pStyles, objCmd.Cmd_IncCoin, g_fCoin, g_fPickupSize, true, lstItems, tmpPos);
	}

	public static void BuildItem_GhostNitro(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		buildItems(pWpIDs, roadData, pStyles, objCmd.Cmd_IncNitro, g_fGhostNitro, g_fPickupSize, true, lstItems, tmpPos);
	}

	protected static void buildItems(WayPointID[] pWpIDs, RoadInfo.BranchInfo[] roadData, int[] pStyles,
		objCmd nCmd, float fValue, float fSize, bool bOnce, List<KartItem> lstItems, Vector3[] tmpPos)
	{
		for (int i = 0; i < pWpIDs.Length; ++i)
		{
			WayPointID id = pWpIDs[i];
			RoadInfo.WPInfo[] pBranch = roadData[id.nRoadIndex].branch0;
			if (id.nBranchID > 0 && roadData[id.nRoadIndex].branch1 != null)
				pBranch = roadData[id.nRoadIndex].branch1;
			RoadInfo.WPInfo wp = pBranch[id.nWayPtIndex];

			if (pStyles != null && pStyles[i] >= 2)
			{
				CommAlg.calcPerpendicular3(wp.position + wp.direction, wp.position, g_fRowSpacing, tmpPos);
				for (int k = 0; k < 3; ++k)
					lstItems.Add(new KartItem(nCmd, fValue, tmpPos[k], fSize, bOnce));
			}
			else
			{
				lstItems.Add(new KartItem(nCmd, fValue, wp.position, fSize, bOnce));
			}
		}
	}
}
