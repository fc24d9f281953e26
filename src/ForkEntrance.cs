// The game's own fork gate, missing from the first commit: a trigger box across the road, tagged
// WMZ_ForkEnt, that moves a kart that touches it onto its road segment and branch
// (KartController.onContact_ForkEnt, RoadInfo.GetForkEntData).
using UnityEngine;

public class ForkEntrance : MonoBehaviour
{
	public int nRoadIndex;
	public int nBranchIndex;

	public static ForkEntrance CreateInstance(ref Vector3 pos, ref Quaternion rot, ref Vector3 scale,
		GameObject parent, int nRoad, int nBranch)
	{
		GameObject go = new GameObject("forkent_" + nRoad + "_" + nBranch);
		go.tag = "WMZ_ForkEnt";
		Transform trn = go.transform;
		trn.parent = parent.transform;
		trn.position = pos;
		trn.rotation = rot;
		trn.localScale = scale;

		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;

		ForkEntrance ent = go.AddComponent<ForkEntrance>();
		ent.nRoadIndex = nRoad;
		ent.nBranchIndex = nBranch;
		return ent;
	}
}
