// The game's own base class of every kart in a race (player, NPC, police), missing from the first
// commit; written from what RoadInfo, KartController, SteerCtrl and the controllers use.
using UnityEngine;

/// <summary>
/// A kart on the track: where it is on the waypoints (the branch it runs on and the index of the
/// last waypoint it passed), the kart constants of the race, and the hooks RoadInfo calls.
/// </summary>
public abstract class IKartObj : MonoBehaviour, IMyObj
{
	// The kind of kart on a collided object (0 is the player).
	public const int eObjType_AI = 1;
	public const int eObjType_Police = 2;

	// Rays that look for the road hit only the road's layer (user layer 8).
	public const int g_nLayerMask_RoadOnly = 1 << 8;

	// Speed 1.0 of a kart, in units per second (the same base as SteerCtrl.g_fBaseSpeed).
	public const float g_fBaseSpeed = 30f;
	// Seconds without the road under both rays before a kart counts as flying.
	public const float g_fMinFlyTime = 0.2f;
	// The kart's physical box.
	public const float g_fPhyKartHeight = 1.0f;
	public const float g_fPhyKartLength = 2.3f;
	public const float g_fPhyKartWidth = 1.3f;

	// The wheel children of a kart model; the first two are the steered front wheels.
	public static readonly string[] g_strWheelId = { "Wheel_FL", "Wheel_FR", "Wheel_RL", "Wheel_RR" };

	// 0 is the player, 1..n the rivals, 128 and up the police.
	[HideInInspector]
	public int m_nKartIndex;
	[HideInInspector]
	public RoadInfo.WPInfo[] pCurrentBranch;
	[HideInInspector]
	public int nCurrentWPIndexInBranch;

	public virtual void ColliderInitialize(RoadInfo.WPInfo[] pByroad, int nWPIndex, ref Vector3 pos, ref Quaternion rotation, float[] pPhyConfig)
	{
		pCurrentBranch = pByroad;
		nCurrentWPIndexInBranch = nWPIndex;
	}

	public virtual void ColliderOnWPCrossed(RoadInfo.WPInfo[] pByroad, int nWPIndex)
	{
		pCurrentBranch = pByroad;
		nCurrentWPIndexInBranch = nWPIndex;
	}

	public virtual void ColliderUpdate(float fDelta)
	{
	}

	public virtual void ColliderFixedUpdate(float fDelta)
	{
	}

	public virtual int ColliderFinalize()
	{
		return 0;
	}

	public virtual void SetTransform(Vector3 pos, Quaternion rot)
	{
		transform.position = pos;
		transform.rotation = rot;
	}

	public virtual void GetRealTransform(out Quaternion realQuat, out Vector3 realPos)
	{
		realQuat = transform.rotation;
		realPos = transform.position;
	}

	/// <summary>
	/// Below 0 when this kart is behind rhs, above 0 when ahead: the later road segment first, then
	/// the later waypoint.
	/// </summary>
	public virtual int CompareRanking(IKartObj rhs)
	{
		int nCmp = getRoadIndex().CompareTo(rhs.getRoadIndex());
		if (nCmp != 0)
			return nCmp;
		return nCurrentWPIndexInBranch.CompareTo(rhs.nCurrentWPIndexInBranch);
	}

	public virtual int RunCommand(objCmd nCmd, ref cmdData dt)
	{
		return 0;
	}

	public RoadInfo.WPInfo getCurrentWayPt()
	{
		return pCurrentBranch[nCurrentWPIndexInBranch];
	}

	/// <summary>
	/// The waypoint nCount ahead on the current branch, or null past its end.
	/// </summary>
	public RoadInfo.WPInfo getForwardWayPt(int nCount)
	{
		int nIndex = nCurrentWPIndexInBranch + nCount;
		if (nIndex < 0 || nIndex >= pCurrentBranch.Length)
			return null;
		return pCurrentBranch[nIndex];
	}

	// The road segment that holds the current branch, or -1.
	protected int getRoadIndex()
	{
		RoadInfo road = RoadInfo.g_currentRoad;
		if (road == null || road.roadData == null)
			return -1;
		for (int i = 0; i < road.roadData.Length; ++i)
		{
			if (road.roadData[i].branch0 == pCurrentBranch || road.roadData[i].branch1 == pCurrentBranch)
				return i;
		}
		return -1;
	}
}
