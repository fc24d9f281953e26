// The game's own pickup on the track, missing from the first commit (RoadInfo keeps a list of them,
// updates them each frame with the player's box and finalizes them at the race end).
using UnityEngine;

public class KartItem
{
	public virtual void UpdateDelta(float fDelta, ref Rect rPlayerXZ, IKartObj pPlayer)
	{
	}

	public virtual void ItemFinalize()
	{
	}
}
