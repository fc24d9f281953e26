// The game's own pickup on the track, missing from the first commit: RoadInfo keeps the list that
// ItemArrangement builds, tests each item against the player's box every frame and finalizes them
// at the race end.
using UnityEngine;

/// <summary>
/// An area on the road (a square on the ground plane) that sends one command to the player when
/// the player's box enters it: a pickup is taken once, a pad works on every pass.
/// </summary>
public class KartItem
{
	protected objCmd m_nCmd;
	protected float m_fValue;
	protected Rect m_rArea;
	protected bool m_bOnce;
	protected bool m_bTaken;
	protected bool m_bInside;

	public KartItem(objCmd nCmd, float fValue, Vector3 pos, float fSize, bool bOnce)
	{
		m_nCmd = nCmd;
		m_fValue = fValue;
		m_rArea = new Rect(pos.x - fSize * 0.5f, pos.z - fSize * 0.5f, fSize, fSize);
		m_bOnce = bOnce;
	}

	/// <summary>
	/// rPlayerXZ is the player's box on the ground: x and z of its corner, width and length.
	/// </summary>
	public virtual void UpdateDelta(float fDelta, ref Rect rPlayerXZ, IKartObj pPlayer)
	{
		if (m_bTaken)
			return;

		bool bInside = m_rArea.xMin < rPlayerXZ.xMax && rPlayerXZ.xMin < m_rArea.xMax
			&& m_rArea.yMin < rPlayerXZ.yMax && rPlayerXZ.yMin < m_rArea.yMax;
		if (bInside && !m_bInside)
		{
			cmdData data = new cmdData(m_fValue);
			pPlayer.RunCommand(m_nCmd, ref data);
			m_bTaken = m_bOnce;
		}
		m_bInside = bInside;
	}

	public virtual void ItemFinalize()
	{
		m_bTaken = true;
	}
}
