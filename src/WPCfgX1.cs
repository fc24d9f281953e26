// Stand-in for the waypoint data of the track RoadInfo.LevelCfg.Type_HUAGONGCHANG (the game's WPCfgX1 is
// missing from the first commit): plain generated geometry, one closed loop on the flat ground whose
// back straight splits, 60 on, into two branches that meet again: the straight on, and a second one
// 24 to the outside.
using System;
using UnityEngine;

public class WPCfgX1 : WPCfg
{
	public static RoadInfo.BranchInfo[] BuildRoad()
	{
		RoadInfo.WPInfo[] loop = CommAlg.mkStadium(640f, 60f, 40f, 10f);
		RoadInfo.BranchInfo[] roadData = new RoadInfo.BranchInfo[3];
		roadData[0].branch0 = part(loop, 0, 95);
		roadData[1].branch0 = part(loop, 100, 125);
		roadData[1].branch1 = new RoadInfo.WPInfo[25];
		for (int i = 0; i < 25; ++i)
		{
			Vector3 p = loop[100 + i].position;
			roadData[1].branch1[i] = new RoadInfo.WPInfo(p.x - 24f * Mathf.Min(1f, (25 - i) / 5f), 0, p.z);
		}
		roadData[2].branch0 = part(loop, 125, loop.Length);
		return roadData;
	}

	static RoadInfo.WPInfo[] part(RoadInfo.WPInfo[] loop, int nFrom, int nTo)
	{
		RoadInfo.WPInfo[] pWPs = new RoadInfo.WPInfo[nTo - nFrom];
		Array.Copy(loop, nFrom, pWPs, 0, pWPs.Length);
		return pWPs;
	}
}
