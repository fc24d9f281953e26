// The game's own race rules and events, missing from the first commit: RoadInfo creates it, asks it
// for the racers and police karts, and tells it what happens in the race; it keeps the clock, the
// laps, the checkpoints, the knock-outs and the player's HP, ranks the racers and ends the race
// (RoadInfo.OnGameOver, then the camera's end shot, which opens the result screen).
using UnityEngine;
using System;

public class GmEvtHandler
{
	// What decides the race.
	public const int eRule_Rank = 0;	// finish the laps at baseRule[1] or better
	public const int eRule_Time = 1;	// finish the laps within baseRule[3] seconds plus the checkpoints' time
	public const int eRule_KO = 2;		// knock out baseRule[2] rivals within baseRule[3] seconds
	public const int eRule_HP = 3;		// finish the laps with HP left

	// The laps of a race.
	public const int g_nLapTotal = 1;

	protected int m_nPlayerIndex;
	protected IKartObj[] m_pRacers;
	protected float[] m_pRacerHP;
	protected int m_nRule;
	protected bool m_bRaceBegin;
	protected bool m_bRaceOver;

	// Seconds since the start, and the time allowed (0 without a limit).
	protected float m_fTime;
	protected float m_fTimeLimit;

	// The player's progress: laps done, the waypoint last seen, and whether the player has gone
	// round past the start since the last lap.
	protected RoadInfo.WPInfo[] m_pStartBranch;
	protected int m_nInitWPIndex;
	protected int m_nLapCnt;
	protected RoadInfo.WPInfo[] m_pLastBranch;
	protected int m_nLastWPIndex;
	protected bool m_bWrapped;

	protected RoadInfo.WPInfo[][] m_pCheckPtBranch;
	protected int[] m_pCheckPtIndex;
	protected float[] m_pCheckPtAddTime;
	protected int m_nCheckPtCnt;

	protected int m_nKOTarget;
	protected int m_nKOCnt;

	public static GmEvtHandler CreateEvtHandler(int nPlayerIndex)
	{
		GmEvtHandler handler = new GmEvtHandler();
		handler.m_nPlayerIndex = nPlayerIndex;
		return handler;
	}

	/// <summary>
	/// The police karts: the first chases (index 128), the second intercepts (129), the others
	/// park and wait (130 and up). Each runs on a clone of the prefab GameInProp/PoliceCar.
	/// </summary>
	public static IKartObj[] CreatePolice(int nCount)
	{
		GameObject pModel = Resources.Load("GameInProp/PoliceCar") as GameObject;
		IKartObj[] pPolice = new IKartObj[nCount];
		for (int i = 0; i < nCount; ++i)
			pPolice[i] = createKart<PoliceController>("Police" + (i + 1), "WMZ_Police", pModel, 128 + i);
		return pPolice;
	}

	/// <summary>
	/// The player (index 0) on the model of the player's car, and one rival per car of the level's
	/// npcIds (index 1..n). The models are clones of the children of GameInAllCars named after the
	/// cars. In a level with ghost props the player is a GhostPlayerController.
	/// </summary>
	public IKartObj[] CreateRacers()
	{
		GameObject allCars = LevelEnsure.allCarsInstance;
		if (allCars == null)
			allCars = GameObject.Find(ToolsUtil.GAMEIN_ALLCARS);
		Transform trnCars = allCars.transform;

		int[] pNpcIds = LevelEnsure.levelData.npcIds;
		m_pRacers = new IKartObj[pNpcIds.Length + 1];

		GameObject pModel = trnCars.Find(LevelEnsure._userCarData.getCarDataMessage().carName).gameObject;
		if (isGhostLevel())
			m_pRacers[m_nPlayerIndex] = createKart<GhostPlayerController>("Player", "WMZ_Player", pModel, 0);
		else
			m_pRacers[m_nPlayerIndex] = createKart<PlayerController>("Player", "WMZ_Player", pModel, 0);

		for (int i = 0; i < pNpcIds.Length; ++i)
		{
			pModel = trnCars.Find(ToolsUtil.CARIDTONAME(pNpcIds[i])).gameObject;
			m_pRacers[i + 1] = createKart<NpcController>("Npc" + (i + 1), "WMZ_AI", pModel, i + 1);
		}
		return m_pRacers;
	}

	/// <summary>
	/// A kart: its physics object (named strName, tagged strTag, with a CharacterController and the
	/// controller), an active clone of the model, and a shadow with its "cheyin" renderer.
	/// </summary>
	protected static T createKart<T>(string strName, string strTag, GameObject pModel, int nKartIndex) where T : KartController
	{
		GameObject go = new GameObject(strName);
		go.tag = strTag;
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.radius = IKartObj.g_fPhyKartWidth * 0.5f;
		cc.height = IKartObj.g_fPhyKartHeight;
		cc.center = new Vector3(0, IKartObj.g_fPhyKartHeight * 0.5f, 0);

		GameObject model = UnityEngine.Object.Instantiate(pModel) as GameObject;
		model.name = pModel.name;
		model.SetActive(true);

		GameObject shadow = new GameObject(strName + "Shadow");
		GameObject cheyin = new GameObject("cheyin");
		cheyin.AddComponent<MeshRenderer>();
		cheyin.transform.parent = shadow.transform;

		T kart = go.AddComponent<T>();
		kart.m_nKartIndex = nKartIndex;
		kart.m_gmKart = model;
		kart.m_gmShadow = shadow;
		return kart;
	}

	// The levels whose items are ghost props (RoadInfo.buildItems).
	protected static bool isGhostLevel()
	{
		LevelData level = LevelEnsure.levelData;
		if (level.LevelType == LevelType.Once)
			return LevelEnsure.gameMode == LevelEnsure.NomalMode && level.expertGameMode == 2;
		if (level.LevelType == LevelType.Month)
			return level.GameMode == 2;
		return false;
	}

	protected static int getRule()
	{
		LevelData level = LevelEnsure.levelData;
		if (level.LevelType == LevelType.Once)
		{
			if (LevelEnsure.gameMode == LevelEnsure.EasyMode)
			{
				if (level.GameMode == 2)
					return eRule_Time;
				if (level.GameMode == 3)
					return eRule_KO;
				return eRule_Rank;
			}
			return level.expertGameMode == 0 ? eRule_HP : eRule_Rank;
		}
		if (level.LevelType == LevelType.Month)
		{
			if (level.GameMode == 1 || level.GameMode == 3)
				return eRule_Time;
		}
		return eRule_Rank;
	}

	public void OnRacerInitialized(IKartObj[] pRacers, RoadInfo.WPInfo[] pStartBranch, int nInitWPIndex, float[] pPhyConfig)
	{
		m_pRacers = pRacers;
		m_pRacerHP = new float[pRacers.Length];
		for (int i = 0; i < m_pRacerHP.Length; ++i)
			m_pRacerHP[i] = 1.0f;

		m_pStartBranch = pStartBranch;
		m_nInitWPIndex = nInitWPIndex;
		m_pLastBranch = pStartBranch;
		m_nLastWPIndex = nInitWPIndex;

		int[] pRule = LevelEnsure.levelData.baseRule;
		m_nRule = getRule();
		m_fTimeLimit = (m_nRule == eRule_Time || m_nRule == eRule_KO) ? pRule[3] : 0;
		m_nKOTarget = pRule[2];

		WayPointID[] pCheckPts = LevelEnsure.getCheckPoints();
		m_pCheckPtAddTime = LevelEnsure.getCheckPointsAddTime();
		m_pCheckPtBranch = new RoadInfo.WPInfo[pCheckPts.Length][];
		m_pCheckPtIndex = new int[pCheckPts.Length];
		for (int i = 0; i < pCheckPts.Length; ++i)
		{
			RoadInfo.WPInfo wp;
			RoadInfo.g_currentRoad.GetWayPointInfo(pCheckPts[i], out m_pCheckPtBranch[i], out wp);
			m_pCheckPtIndex[i] = pCheckPts[i].nWayPtIndex;
		}

		if (GameInUI.instance != null)
		{
			setDigits(GameInUI.instance.totalCheckPoints, pCheckPts.Length);
			setDigits(GameInUI.instance.getedCheckPoint, 0);
		}
	}

	public void OnRaceBegin(IKartObj[] pRacers)
	{
		m_bRaceBegin = true;
		m_fTime = 0;
	}

	/// <summary>
	/// The player's waypoint changed: checkpoints passed since the last one, and a lap when the
	/// player is back at the start waypoint after going round.
	/// </summary>
	public void OnPlayerPassingWayPoint(IKartObj pPlayer)
	{
		RoadInfo.WPInfo[] pBranch = pPlayer.pCurrentBranch;
		int nIndex = pPlayer.nCurrentWPIndexInBranch;
		// A new branch, or a lower index (through the gate at the end of the loop), starts a new
		// round of waypoints.
		bool bNewRound = pBranch != m_pLastBranch || nIndex < m_nLastWPIndex;
		int nLast = bNewRound ? -1 : m_nLastWPIndex;
		if (bNewRound)
			m_bWrapped = true;
		m_pLastBranch = pBranch;
		m_nLastWPIndex = nIndex;

		if (!m_bRaceBegin || m_bRaceOver)
			return;

		for (int i = 0; i < m_pCheckPtIndex.Length; ++i)
		{
			if (m_pCheckPtBranch[i] == pBranch && m_pCheckPtIndex[i] > nLast && m_pCheckPtIndex[i] <= nIndex)
				onCheckPoint(pPlayer, i);
		}

		if (m_bWrapped && pBranch == m_pStartBranch && nIndex >= m_nInitWPIndex)
		{
			m_bWrapped = false;
			++m_nLapCnt;
			if (m_nLapCnt >= g_nLapTotal)
				onPlayerFinished();
		}
	}

	protected void onCheckPoint(IKartObj pPlayer, int nCheckPt)
	{
		++m_nCheckPtCnt;
		if (m_fTimeLimit > 0)
			m_fTimeLimit += m_pCheckPtAddTime[nCheckPt];

		cmdData data = cmdData.zero;
		pPlayer.RunCommand(objCmd.Cmd_CrossCheckPt, ref data);

		if (GameInUI.instance != null)
			setDigits(GameInUI.instance.getedCheckPoint, m_nCheckPtCnt);
	}

	protected void onPlayerFinished()
	{
		int nRank, nCnt;
		getPlayerRank(out nRank, out nCnt);
		switch (m_nRule)
		{
			case eRule_Time:
				raceOver(true, new GameEndData(getTimeRest(), m_pCheckPtIndex.Length, m_nCheckPtCnt));
				break;
			case eRule_KO:
				raceOver(false, mkKOEndData());
				break;
			case eRule_HP:
				raceOver(m_pRacerHP[m_nPlayerIndex] > 0, new GameEndData(nRank, m_pRacerHP[m_nPlayerIndex]));
				break;
			default:
				raceOver(nRank <= LevelEnsure.levelData.baseRule[1], new GameEndData(nRank, nCnt));
				break;
		}
	}

	/// <summary>
	/// Runs the clock, and ends the race when the time is up or the knock-outs are done.
	/// </summary>
	public void OnRacerPositionUpdate(float fDelta, IKartObj[] pRacers)
	{
		if (!m_bRaceBegin || m_bRaceOver)
			return;

		m_fTime += fDelta;

		if (m_nRule == eRule_KO)
		{
			PlayerController player = (PlayerController)pRacers[m_nPlayerIndex];
			int nKO = (int)player.GetPlayerAchievement().m_nNpcDestroyedCnt;
			if (nKO != m_nKOCnt)
			{
				m_nKOCnt = nKO;
				if (GameInUI.instance != null)
					setDigits(GameInUI.instance.getedKoNum, m_nKOCnt);
			}
			if (m_nKOCnt >= m_nKOTarget)
			{
				raceOver(true, mkKOEndData());
				return;
			}
		}

		if (m_fTimeLimit > 0 && getTimeRest() <= 0)
		{
			if (m_nRule == eRule_KO)
				raceOver(false, mkKOEndData());
			else
				raceOver(false, new GameEndData(0f, m_pCheckPtIndex.Length, m_nCheckPtCnt));
		}
	}

	// The result of a knock-out race; the time left is in both fields that the result screen reads.
	protected GameEndData mkKOEndData()
	{
		GameEndData data = new GameEndData(m_nKOTarget, m_nKOCnt, getTimeRest());
		data.timeRest = data.koTimeRest;
		return data;
	}

	protected void raceOver(bool bWin, GameEndData data)
	{
		m_bRaceOver = true;
		RoadInfo.g_currentRoad.OnGameOver();
		if (CameraController.g_pMainCamera != null)
			CameraController.g_pMainCamera.setGameOverCameraMoveInit(bWin, data);
	}

	/// <summary>
	/// The player's contact with a rival costs the player HP unless it rams on nitro, and slows the
	/// kart behind (ptLocalOnA is the contact in the player's space: z > 0 when the rival is ahead).
	/// </summary>
	public void OnKartContactKart(IKartObj pKart1, IKartObj pKart2, ref Vector3 ptLocalOnA, IntPtr pReserved)
	{
		if (!((KartController)pKart1).IsOnNitro())
			damage(pKart1);

		cmdData data = new cmdData(0.9f);
		IKartObj pBehind = ptLocalOnA.z > 0 ? pKart1 : pKart2;
		pBehind.RunCommand(objCmd.Cmd_ContactAdjSpeed, ref data);
	}

	public void OnPlayerContactRail(IKartObj pPlayer, ref Vector3 ptPlayerLocal, IntPtr pReserved)
	{
		damage(pPlayer);
	}

	// The kart loses the HP that its Cmd_GetDmgHP reports; in an HP race the player is out at 0.
	protected void damage(IKartObj pKart)
	{
		if (!m_bRaceBegin || m_bRaceOver)
			return;

		cmdData data = cmdData.zero;
		pKart.RunCommand(objCmd.Cmd_GetDmgHP, ref data);
		int nIndex = pKart.m_nKartIndex;
		m_pRacerHP[nIndex] = Mathf.Max(0, m_pRacerHP[nIndex] - data.f1);

		if (m_nRule == eRule_HP && nIndex == m_nPlayerIndex && m_pRacerHP[nIndex] <= 0)
		{
			int nRank, nCnt;
			getPlayerRank(out nRank, out nCnt);
			raceOver(false, new GameEndData(nRank, 0f));
		}
	}

	public float GetRacerHP(int nRacerID)
	{
		return m_pRacerHP[nRacerID];
	}

	/// <summary>
	/// The time left in a race against the clock, else the time since the start.
	/// </summary>
	public float GetTime()
	{
		return m_fTimeLimit > 0 ? getTimeRest() : m_fTime;
	}

	protected float getTimeRest()
	{
		return Mathf.Max(0, m_fTimeLimit - m_fTime);
	}

	/// <summary>
	/// The racers from the last to the first.
	/// </summary>
	public IKartObj[] GetRankedRacers()
	{
		IKartObj[] pRanked = (IKartObj[])m_pRacers.Clone();
		Array.Sort(pRanked, (a, b) => a.CompareRanking(b));
		return pRanked;
	}

	// The player's place, 1 for the first, and the number of racers.
	protected void getPlayerRank(out int nRank, out int nCnt)
	{
		IKartObj[] pRanked = GetRankedRacers();
		nCnt = pRanked.Length;
		nRank = nCnt - Array.IndexOf(pRanked, m_pRacers[m_nPlayerIndex]);
	}

	public int GetPlayerLapCnt()
	{
		return m_nLapCnt;
	}

	public int GetCheckPointCnt()
	{
		return m_nCheckPtCnt;
	}

	// A number on the HUD's digit sprites, the last sprite holding the units.
	protected static void setDigits(UISprite[] pSprites, int nValue)
	{
		for (int i = pSprites.Length - 1; i >= 0; --i)
		{
			pSprites[i].spriteName = "car_youxinei_zi_" + nValue % 10;
			nValue /= 10;
		}
	}
}
