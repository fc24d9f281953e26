// The game's own race rules and events, missing from the first commit (RoadInfo creates it, asks it
// for the racers and tells it what happens in the race).
using UnityEngine;
using System;

public class GmEvtHandler
{
	protected int m_nPlayerIndex;
	protected IKartObj[] m_pRacers;
	protected float m_fTime;

	public static GmEvtHandler CreateEvtHandler(int nPlayerIndex)
	{
		GmEvtHandler handler = new GmEvtHandler();
		handler.m_nPlayerIndex = nPlayerIndex;
		return handler;
	}

	public static IKartObj[] CreatePolice(int nCount)
	{
		return new IKartObj[nCount];
	}

	public IKartObj[] CreateRacers()
	{
		m_pRacers = new IKartObj[1];
		return m_pRacers;
	}

	public void OnRacerInitialized(IKartObj[] pRacers, RoadInfo.WPInfo[] pStartBranch, int nInitWPIndex, float[] pPhyConfig)
	{
	}

	public void OnRaceBegin(IKartObj[] pRacers)
	{
	}

	public void OnPlayerPassingWayPoint(IKartObj pPlayer)
	{
	}

	public void OnRacerPositionUpdate(float fDelta, IKartObj[] pRacers)
	{
	}

	public void OnKartContactKart(IKartObj pKart1, IKartObj pKart2, ref Vector3 ptLocalOnA, IntPtr pReserved)
	{
	}

	public void OnPlayerContactRail(IKartObj pPlayer, ref Vector3 ptPlayerLocal, IntPtr pReserved)
	{
	}

	public float GetRacerHP(int nRacerID)
	{
		return 1.0f;
	}

	public float GetTime()
	{
		return m_fTime;
	}

	public IKartObj[] GetRankedRacers()
	{
		IKartObj[] pRanked = (IKartObj[])m_pRacers.Clone();
		Array.Sort(pRanked, (a, b) => a.CompareRanking(b));
		return pRanked;
	}

	public int GetPlayerLapCnt()
	{
		return 0;
	}

	public int GetCheckPointCnt()
	{
		return 0;
	}
}
