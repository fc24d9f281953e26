/*
 * Holds a race track as a list of waypoint segments and runs the race loop over it. Awake builds
 * the segment data picked by m_roadCfg, derives each waypoint's heading and turn angle, and places
 * fork entrances and pickup items. It then creates racers through the event handler, lines them up
 * on a start grid and adds any police karts; every step after the build indexes roadData.
 * FixedUpdate advances each racer's waypoint index, and Update drives colliders and items and
 * passes positions and player waypoint passes to the event handler. The instance sits in
 * g_currentRoad from Awake until OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class RoadInfo : MonoBehaviour
{
    /// <summary>
    /// Slot of the player in m_allRacers. Several methods below use the literal 0 for the same
    /// slot, so the player must stay at index 0.
    /// </summary>
    public const int nPlayerIndex = 0;
    public LevelCfg m_roadCfg;
    /// <summary>
    /// Police karts made by initPoliceKarts. This is null when the level has none, and the update
    /// loops skip it then.
    /// </summary>
    protected IKartObj []m_activeItems = null;
    /// <summary>
    /// Racers returned by the event handler, with the player first. The update loops and initKarts
    /// skip null entries, but the player is read without a check.
    /// </summary>
    protected IKartObj []m_allRacers;
    /// <summary>
    /// Created in Awake. The getters and contact callbacks below forward to it, so none of them
    /// work before Awake.
    /// </summary>
    protected GmEvtHandler m_pEvtHandler;
    
    public enum LevelCfg
    {
        TYPE_NONE       = 0x0000,
        Type_HUAGONGCHANG = 0x0001,
        TYPE_SHAMO      = 0x0002,
        TYPE_HUANGYUAN = 0x0003,
        TYPE_KUANGYEDUSHI  = 0x0004 ,
        TYPE_BALI = 0x0005,
        TYPE_ZHONGGUOFENG = 0x0006,
        TYPE_TEST_X1 = 0x0007,
        TYPE_TaiHu = 0x0008
    };
	
	/// <summary>
	/// Filled at runtime in Awake. Each entry is one segment of the loop, and branch0 of segment 0
	/// holds the start grid.
	/// </summary>
	[HideInInspector]
	public BranchInfo []roadData;
	
	/// <summary>
	/// One waypoint. Position comes from the constructor, while direction, rotation and angleY are
	/// filled later by initWayPointBranchData.
	/// </summary>
	public class WPInfo
	{
		public Vector3  position;
		public Quaternion rotation;
        public Vector3 direction;
        public float angleY;
		
		public WPInfo(float x, float y, float z)
		{
			position.Set(x, y, z);
		}
		
		/// <summary>
		/// Spawns a copy of dbgCube at this waypoint's position.
		/// </summary>
		public void mkDbg(RoadInfo parent, GameObject dbgCube)
		{
			GameObject go = GameObject.Instantiate(dbgCube) as GameObject;
			go.transform.position = position;
		}
	};
	
	/// <summary>
	/// A segment with either one path in branch0 or two parallel paths; branch1 is null when the
	/// segment does not split.
	/// </summary>
	public struct BranchInfo
	{
		public WPInfo []branch0;
		public WPInfo []branch1;
	};
	
	
    public ParticleEmitter GetContactParticleResource()
    {
        return null;
    }

    public GameObject GetDebugObjResource()
    {
        return null;
    }

	public float GetRacerHP(int nRacerID)
	{
		return m_pEvtHandler.GetRacerHP(nRacerID);
	}
	
    public float GetTime()
    {
        return m_pEvtHandler.GetTime();
    }
    
    /// <summary>
    /// Assumes racer 0 is a PlayerController; the cast throws otherwise.
    /// </summary>
    public float GetPlayerNitroCnt()
    {
        return ((PlayerController)m_allRacers[0]).GetNitroCnt();
    }
    
    public float GetPlayerSpeed()
    {
        return ((PlayerController)m_allRacers[0]).GetSpeed();
    }
    
    public IKartObj GetRacerById(int nID)
    {
        return m_allRacers[nID];
    }
    
    public IKartObj GetPlayer()
    {
        return m_allRacers[nPlayerIndex];
    }

	public IKartObj []GetRankedRacers()
	{
		return m_pEvtHandler.GetRankedRacers();
	}
	
    public IKartObj[] GetAllRacers()
    {
        return m_allRacers;
    }
    
    public int GetPlayerLapCnt()
    {
        return m_pEvtHandler.GetPlayerLapCnt();
    }
    
    public int GetCheckPointCnt()
    {
        return m_pEvtHandler.GetCheckPointCnt();
    }

	public void OnKartContactKart(IKartObj kart1, IKartObj kart2, ref Vector3 ptLocalOnA)
	{
		// The event handler takes an extra pointer argument, which is passed as zero here and in
		// OnPlayerContactRail.
		m_pEvtHandler.OnKartContactKart(kart1, kart2, ref ptLocalOnA, IntPtr.Zero);		
	}
	
	public void OnPlayerContactRail(IKartObj player, ref Vector3 ptPlayerLocal)
	{
		m_pEvtHandler.OnPlayerContactRail(player, ref ptPlayerLocal, IntPtr.Zero);
	}

	public void RoadSetEnable(bool enabled)
	{
		// Returns early when the state is unchanged, so racers are told only about real
		// transitions.
		if (this.enabled == enabled)
			return ;
		
		this.enabled = enabled;
		// The command carries +1 for enabling and -1 for disabling.
		cmdData data = new cmdData(enabled ? 1.0f : -1.0f);
		foreach (IKartObj racer in m_allRacers)
			racer.RunCommand(objCmd.Cmd_OnEnable, ref data);
	}

	public void UpdateControlMod()
	{
		IKartObj player = m_allRacers[nPlayerIndex];
		// The control mode is read from the PlayerPrefs key CarControl, defaulting to 1, and is
		// sent only to the player.
		cmdData data = new cmdData(PlayerPrefs.GetInt("CarControl",1));
		player.RunCommand(objCmd.Cmd_SetCtrlMod, ref data);
	}

	public void OnPoliceKartActived(KartController pPolice)
	{
	}
	
    public void UpdateSoundSet()
    {
        // Every racer gets the audio update command with an all-zero payload.
        cmdData pChangeCfg = cmdData.zero;
        foreach (IKartObj racer in m_allRacers)
            racer.RunCommand(objCmd.Cmd_UpdateAudioCfg, ref pChangeCfg);
    }

	/// <summary>
	/// Branch index 0 gives branch0 and any other value gives branch1, which may be null. The
	/// waypoint index is always 0 and the result is always true.
	/// </summary>
	public bool GetForkEntData(ForkEntrance pEnt, out int nWpIndex, out WPInfo []pBranch)
	{
		BranchInfo info = roadData[pEnt.nRoadIndex];
		WPInfo [] pCur = pEnt.nBranchIndex == 0 ? info.branch0 : info.branch1;
		pBranch = pCur;
		nWpIndex = 0;
		return true;
	}

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static RoadInfo g_currentRoad;

    public void StartRace()
    {
        // Racers receive the start command before the event handler's OnRaceBegin sees them.
        cmdData pChangeCfg = cmdData.zero;
        foreach (IKartObj racer in m_allRacers)
            racer.RunCommand(objCmd.Cmd_OnRaceStart, ref pChangeCfg);

		m_pEvtHandler.OnRaceBegin(m_allRacers);
    }

    public void OnGameOver()
    {
        // Items are finalized and the list is nulled, which also stops Update from touching them.
        // A second call skips this block.
        if (m_lstItems != null)
        {
            foreach (KartItem item in m_lstItems)
                item.ItemFinalize();
            m_lstItems.Clear();
            m_lstItems = null;
        }

        cmdData pChangeCfg = cmdData.zero;
        foreach (IKartObj racer in m_allRacers)
            racer.RunCommand(objCmd.Cmd_OnRaceOver, ref pChangeCfg);
    }
    
    public AchievementInfo GetPlayerAchievement()
    {
        return ((PlayerController)GetPlayer()).GetPlayerAchievement();
    }

    /// <summary>
    /// nIndex becomes the count minus the player's position in the ranked array. With 4 racers and
    /// the player (kart index 0) at array index 1, that gives 4 - 1 = 3; at index 0 it is 4, and if
    /// the player is absent the loop ends at 4, giving 0.
    /// </summary>
    public void GetPlayerRankIndex(out int nIndex, out int nCnt)
    {
        IKartObj []pRacers = m_pEvtHandler.GetRankedRacers();
        for (nIndex = 0; nIndex < pRacers.Length; ++nIndex)
        {
            if (pRacers[nIndex].m_nKartIndex == 0)
                break;
        }
        nCnt = pRacers.Length; 
        nIndex = nCnt - nIndex;
    }

    /// <summary>
    /// Finds the segment holding the car's current branch and returns a branch of the segment after
    /// it, wrapping past the last segment to 0. If no segment holds the branch, the search runs off
    /// the end and also wraps to 0.
    /// </summary>
    public WPInfo [] GetRandomNextBranch(IKartObj car)
    {
        int nDisDir = UnityEngine.Random.Range(0, 1);

        int nBranchIndex = 0;
        for (; nBranchIndex < roadData.Length; nBranchIndex++)
            if (roadData[nBranchIndex].branch0 == car.pCurrentBranch || roadData[nBranchIndex].branch1 == car.pCurrentBranch)
                break;
        ++nBranchIndex;
        if (nBranchIndex >= roadData.Length)
        {
            nBranchIndex = 0;
        }
        BranchInfo bi = roadData[nBranchIndex];
        if (nDisDir > 0 && bi.branch1 != null)
        {
            return bi.branch1;
        }
        return bi.branch0;
    }
    
    /// <summary>
    /// Fills m_lstItems according to the level type and game mode. tempPosition is a 100-slot
    /// scratch buffer handed to every builder, and accelerators are added whenever the level lists
    /// accelerator waypoints.
    /// </summary>
    protected void buildItems()
    {
        m_lstItems = new List<KartItem>();
        Vector3 []tempPosition = new Vector3[100];

		WayPointID []pWpIDs;
		int []pItems;

		// When LevelEnsure.gameMode is 1 and expertGameMode is 1, doubled-nitro items are built
		// here, whatever the level type, in addition to what the switch below adds.
		if (LevelEnsure.gameMode == 1)
		{
			// Accelerator and double nitro time
			LevelEnsure.GetNitroData(out pWpIDs, out pItems);
			if (LevelEnsure.levelData.expertGameMode == 1)
			{
				ItemArrangement.BuildItem_NitroX2(pWpIDs, roadData, m_lstItems, tempPosition);
			}
		}

		pWpIDs = LevelEnsure.getAccelertingWayPointIDs();
		if (pWpIDs != null)
			ItemArrangement.BuildItem_Accelerator(pWpIDs, roadData, m_lstItems, tempPosition);

        // This local holds levelData.GameMode. It is distinct from LevelEnsure.gameMode, which
        // picks the branch inside level type 0.
        int gameMode = LevelEnsure.levelData.GameMode;
        switch (LevelEnsure.levelData.LevelType)
        {
        // Level type 0: when LevelEnsure.gameMode is 0, GameMode 1 to 3 each add nitro and coins.
        // When it is 1, expertGameMode 0 and 1 add nitro and coins, and 2 adds ghost nitro.
        case 0:
            {
                if (LevelEnsure.gameMode == 0)
                {
                    switch (gameMode)
                    {
                    case 1:
                        if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    case 2:
                        if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    case 3:
                        if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    default:
                        break;
                    }
                }
                else if (LevelEnsure.gameMode == 1)
                {
                    switch ((LevelEnsure.levelData.expertGameMode))
                    {
                    case 0:
                        if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    case 1:
                        if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    case 2:
                        if (LevelEnsure.GetGhostPropsData(out pWpIDs, out pItems))
                            ItemArrangement.BuildItem_GhostNitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                        break;
                    default:
                        break;
                    }
                }
            } break;
        // Level type 1: GameMode 1 adds nitro and the big-coin set, 2 adds coins and ghost nitro,
        // and 3 adds nitro and coins. Other level types get nothing from this switch.
        case 1:
            {
                switch (LevelEnsure.levelData.GameMode)
                {
                case 1:
					if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
						ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
					if (LevelEnsure.GeBigtCoinData(out pWpIDs, out pItems))
					    ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                    break;
                case 2:
					if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
					    ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
					if (LevelEnsure.GetGhostPropsData(out pWpIDs, out pItems))
						ItemArrangement.BuildItem_GhostNitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                    break;
                case 3:
					if (LevelEnsure.GetNitroData(out pWpIDs, out pItems))
						ItemArrangement.BuildItem_Nitro(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
					if (LevelEnsure.GetCoinData(out pWpIDs, out pItems))
					    ItemArrangement.BuildItem_Coin(pWpIDs, roadData, pItems, m_lstItems, tempPosition);
                    break;
                default:
                    break;
                }
            } break;
        default:
            break;
        }
    }

	/// <summary>
	/// Needs at least two waypoints. Each point's direction points at the next one, and the last
	/// point reuses the final pair's heading, pointing from its predecessor toward it.
	/// </summary>
	void initWayPointBranchData(WPInfo [] pBranch)
	{
        int i = 0, j = pBranch.Length - 1;
        for (; i < j; )
		{
			WPInfo current = pBranch[i];
			WPInfo next = pBranch[++i];
			current.direction = next.position - current.position;
			current.rotation = Quaternion.LookRotation(current.direction);
		}
		{
            WPInfo current = pBranch[pBranch.Length - 1];
            WPInfo next = pBranch[pBranch.Length - 2];
            current.direction = current.position - next.position;
            current.rotation = Quaternion.LookRotation(current.direction);
		}

        // Second pass: angleY is the unsigned turn in the horizontal plane, 0 to 180 degrees,
        // between this direction and the next. For directions (0,0,1) then (1,0,1) it is 45, and
        // values under 0.05 degrees are set to 0.
        i = 0; j = pBranch.Length - 1;
        for (; i < j; )
        {
            WPInfo current = pBranch[i];
            WPInfo next = pBranch[++i];
            current.angleY = Vector2.Angle(new Vector2(current.direction.x, current.direction.z), new Vector2(next.direction.x, next.direction.z));
            if (current.angleY < 0.05f)
                current.angleY = 0;
        }
        {
            // The last point compares with its predecessor, whose direction equals its own, so its
            // angleY comes out 0.
            WPInfo current = pBranch[pBranch.Length-1];
            WPInfo prev = pBranch[pBranch.Length - 2];
            current.angleY = Vector2.Angle(new Vector2(current.direction.x, current.direction.z), new Vector2(prev.direction.x, prev.direction.z));
            if (current.angleY < 0.05f)
                current.angleY = 0;
        }
	}
	
	void initWayPointData()
	{
        int i = 0, j = roadData.Length;
        for (; i < j; ++i)
        {
            // A segment may lack either branch, so each branch is checked for null before
            // processing.
            if (roadData[i].branch0 != null)
                initWayPointBranchData(roadData[i].branch0);
            if (roadData[i].branch1 != null)
                initWayPointBranchData(roadData[i].branch1);
        }
	}
	
	/// <summary>
	/// Places a TextMesh label reading angleY and the index at every waypoint, turned 180 degrees
	/// about Y from the waypoint's rotation and grouped under one waypoints object. It needs the
	/// Test/Index resource.
	/// </summary>
	void dbgWayPointData()
	{
        GameObject go = new GameObject("waypoints");
        GameObject dbgInfo = Resources.Load("Test/Index") as GameObject;
        Quaternion rot = Quaternion.Euler(0, 180, 0);
        for (int i = 0; i < roadData.Length; ++i)
		{
			if (roadData[i].branch0 != null)
			{
				WPInfo []wp = roadData[i].branch0;
				for (int j = 0; j < wp.Length; ++j)
				{
					WPInfo wpp = wp[j];
					GameObject newone = Instantiate(dbgInfo) as GameObject;
                    newone.GetComponent<TextMesh>().text = string.Format("Y:{0}@{1}", wpp.angleY, j);
					newone.transform.position = wpp.position;
					newone.transform.rotation = wpp.rotation * rot;
                    newone.transform.parent = go.transform;
				}
			}
			
			if (roadData[i].branch1 != null)
			{
                WPInfo []wp = roadData[i].branch1;
				for (int j = 0; j < wp.Length; ++j)
				{
                    WPInfo wpp = wp[j];
                    GameObject newone = Instantiate(dbgInfo) as GameObject;
                    newone.GetComponent<TextMesh>().text = string.Format("Y:{0}@{1}", wpp.angleY, j);
					newone.transform.position = wpp.position;
					newone.transform.rotation = wpp.rotation * rot;
					newone.transform.parent = go.transform;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws every waypoint's direction as a red ray lasting 600 seconds.
	/// </summary>
	void dbgDirection()
	{
		for (int i = 0; i < roadData.Length; ++i)
		{
			if (roadData[i].branch0 != null)
			{
                for (int j = 0; j < roadData[i].branch0.Length; ++j)
                {
                    WPInfo pWP = roadData[i].branch0[j];
					Debug.DrawRay(pWP.position, pWP.direction, Color.red, 600);
				}
			}
			
			if (roadData[i].branch1 != null)
			{
                for (int j = 0; j < roadData[i].branch1.Length; ++j)
                {
					WPInfo pWP = roadData[i].branch1[j];
					Debug.DrawRay(pWP.position, pWP.direction, Color.red, 600);
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters: roadData is built first, then headings, fork entrances and items. Racers are
	/// created after that, placed on branch0 of segment 0 at the level's start waypoint, and given
	/// control and sound settings before the event handler is told they are initialized.
	/// </summary>
	void Awake()
    {
		ToolsUtil.debugLog("@#$ RoadInfo Awake() begin");
        Application.targetFrameRate = 40;
		g_currentRoad = this;
        // m_roadCfg must name one of these tracks; the default case leaves roadData unset, and
        // every step below indexes it.
        switch (m_roadCfg)
        {
            case LevelCfg.Type_HUAGONGCHANG:
                roadData = WPCfgX1.BuildRoad();
                break;
            case LevelCfg.TYPE_SHAMO:
                roadData = WPCfgX2.BuildRoad();
                break;
            case LevelCfg.TYPE_HUANGYUAN:
                roadData = WPCfgX3.BuildRoad();
                break;
            case LevelCfg.TYPE_KUANGYEDUSHI:
                roadData = WPCfgX4.BuildRoad();
                break;
            case LevelCfg.TYPE_BALI:
                roadData = WPCfgX5.BuildRoad();
                break;
            case LevelCfg.TYPE_ZHONGGUOFENG:
                roadData = WPCfgX6.BuildRoad();
                break;
            case LevelCfg.TYPE_TEST_X1:
                roadData = WPCfgX7.BuildRoad();
                break;
			case LevelCfg.TYPE_TaiHu:
				roadData = WPCfgX8.BuildRoad();
				break;
            default:
                break;
        }
		
		initWayPointData();
		
		buildForkEnt();
        buildItems();

		m_pEvtHandler = GmEvtHandler.CreateEvtHandler(nPlayerIndex);
		m_allRacers = m_pEvtHandler.CreateRacers();

		ToolsUtil.debugLog("@#$ RoadInfo Awake() end");
      	WayPointID beginWayPointId =  LevelEnsure.getBeginWayPointID(); 
		initKarts(roadData[0].branch0, beginWayPointId.nWayPtIndex, null);
		UpdateControlMod();
        UpdateSoundSet();

		m_pEvtHandler.OnRacerInitialized(m_allRacers, roadData[0].branch0, beginWayPointId.nWayPtIndex , null);
		
		// Cleared before initPoliceKarts, so it stays null when no police are configured.
		m_activeItems = null;
		
		initPoliceKarts();
    }

	void OnDestroy()
	{
		m_activeItems = null;
        m_allRacers = null;
        // Releasing the static reference keeps g_currentRoad from pointing at a destroyed road.
        g_currentRoad = null;
	}
	
	void OnApplicationQuit()
	{
	}

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step length.
        float fLastFixedDeltaTime = Time.deltaTime;

        IKartObj player = m_allRacers[0];
        // The player's index is sampled before any racer advances, so a change during this step
        // can be detected below.
        int nNow = player.nCurrentWPIndexInBranch;

        // Racers and then police karts each run their collider step followed by the waypoint
        // advance.
        for (int i = 0; i < m_allRacers.Length; ++i)
        {
            IKartObj car = m_allRacers[i];
            if (car == null)
                continue;

            car.ColliderFixedUpdate(fLastFixedDeltaTime);
            fixedUpdateRacer(car);
        }

		if (m_activeItems != null)
		{
			for (int i = 0; i < m_activeItems.Length; ++i)
			{
				IKartObj car = m_activeItems[i];
				if (car == null)
					continue;
				
				car.ColliderFixedUpdate(fLastFixedDeltaTime);
				fixedUpdateRacer(car);
			}
		}
		
        // Fires once per step when the index moved, however many waypoints were crossed.
        if (player.nCurrentWPIndexInBranch != nNow)
            m_pEvtHandler.OnPlayerPassingWayPoint(player);
    }

	/// <summary>
	/// Per frame: collider updates for racers and police, item updates against the player, then a
	/// position report to the event handler.
	/// </summary>
	void Update()
    {
        float deltaTime = Time.deltaTime;

        for (int i = 0; i < m_allRacers.Length; ++i)
            if (m_allRacers[i] != null)
                m_allRacers[i].ColliderUpdate(deltaTime);

		if (m_activeItems != null)
		{
			for (int i = 0; i < m_activeItems.Length; ++i)
				if (m_activeItems[i] != null)
					m_activeItems[i].ColliderUpdate(deltaTime);
		}
		
        Vector3 vPos;
        Quaternion qRot;
        IKartObj kartPlayer = m_allRacers[0];
        kartPlayer.GetRealTransform(out qRot, out vPos);

        // Items test against a 1.3 by 2.3 rectangle built from the player's X and Z; height is
        // ignored.
        Rect rBounding = new Rect(new Vector2(vPos.x, vPos.z), new Vector2(1.3f, 2.3f));
        if (m_lstItems != null)
        {
            foreach (KartItem item in m_lstItems)
                item.UpdateDelta(deltaTime, ref rBounding, kartPlayer);
        }
		
		m_pEvtHandler.OnRacerPositionUpdate(deltaTime, m_allRacers);
    }

    /// <summary>
    /// Built by buildItems; null before that and after OnGameOver.
    /// </summary>
    protected List<KartItem> m_lstItems;
    /// <summary>
    /// Finds the segment holding first and tells whether second is a branch of the segment after
    /// it. Segment 0 follows the last segment, and segment 0 is also checked when first is found
    /// nowhere.
    /// </summary>
    protected bool isOnNextSegment(WPInfo [] first, WPInfo [] second)
    {
        int nNextPrev = -1;
        for (int i = 0; i < roadData.Length; ++i)
        {
            if (roadData[i].branch0 == first || roadData[i].branch1 == first)
            {
                nNextPrev = i + 1;
                break;
            }
        }
        if (nNextPrev >= roadData.Length)
            nNextPrev = 0;
        else if (nNextPrev < 0)
            nNextPrev = 0;

        return roadData[nNextPrev].branch0 == second || roadData[nNextPrev].branch1 == second;
    }

    /// <summary>
    /// 踢走虫子
    /// </summary>
	public void resetNpc(IKartObj npc, WPInfo[] pNpcNewBranch, int nNpcNewWpIndex, Vector3[] templatePosition)
	{
        // Only the waypoint's yaw is kept. The kart's template offset, indexed by its kart index,
        // is turned by that yaw and added to the waypoint position, so templatePosition needs a
        // slot for every kart index.
        WPInfo newWp = pNpcNewBranch[nNpcNewWpIndex];

        Quaternion qRotate = Quaternion.Euler(0, newWp.rotation.eulerAngles.y, 0);
        Vector3 newPosition = qRotate * templatePosition[npc.m_nKartIndex] + newWp.position;

        npc.pCurrentBranch = pNpcNewBranch;
        npc.nCurrentWPIndexInBranch = nNpcNewWpIndex;
        npc.SetTransform(newPosition, qRotate);
        npc.ColliderOnWPCrossed(pNpcNewBranch, nNpcNewWpIndex);

        cmdData data = cmdData.zero;
        npc.RunCommand(objCmd.Cmd_OnNpcReset, ref data);
    }

    /// <summary>
    /// 把虫子送到前边去
    /// </summary>
    public void NpcBringFront(Vector3 []templatePosition)
    {
        // An NPC is reset when it is on another branch that is not in the segment after the
        // player's, or on the player's branch more than 4 waypoints behind. With the player at
        // waypoint 30, lowIndex is 26, and an NPC at 20 is reset.
        IKartObj player = m_allRacers[0];
        int lowIndex = player.nCurrentWPIndexInBranch - 4;
        WPInfo[] playerBranch = player.pCurrentBranch;
        bool bReset = false;
        for (int i = 0; i < m_allRacers.Length; ++i)
        {
            if (i == 0)
                continue;
            
            IKartObj npc = m_allRacers[i];
            if (npc.pCurrentBranch != playerBranch)
            {
                if (!isOnNextSegment(player.pCurrentBranch, npc.pCurrentBranch))
                {
                    bReset = true;
                }
                else
                    bReset = false;
            }
            else if (npc.nCurrentWPIndexInBranch < lowIndex)
            {
                bReset = true;
            }
            else
                bReset = false;

            if (bReset)
            {
                WPInfo []newBranch;
                // Integer Random.Range excludes its maximum, so the target is 15 to 49 waypoints
                // ahead. It stays on the player's branch only while more than 5 waypoints remain
                // past it; a player at 30 on a 100-point branch gives 45 to 79, all below 95.
                int nextWpIndex = player.nCurrentWPIndexInBranch + UnityEngine.Random.Range(15, 50);
                if (nextWpIndex < playerBranch.Length - 5)
					newBranch = player.pCurrentBranch;
                else
                {
                    // Otherwise the NPC goes to waypoint 2 of the next segment's branch. It is
                    // left alone when that lookup returns the player's own branch.
                    newBranch = GetRandomNextBranch(player);
                    if (newBranch == player.pCurrentBranch)
                        continue;
                    nextWpIndex = 2;
                }
                
                resetNpc(npc, newBranch, nextWpIndex, templatePosition);
            }
        }
    }
    
    /// <summary>
    /// Places one fork entrance on the flattened line from tail to head: fDelim 0 puts it at tail,
    /// and 0.85 puts it 85% of the way to head. Its heading looks along that line and is then
    /// turned by q. It is also raised by 0.49 of the height scale, which is 15.68 units for the 32
    /// used by buildForkEnt.
    /// </summary>
    protected ForkEntrance mkForkEnt(ref Vector3 tail, ref Vector3 head, ref Quaternion q,
        ref Vector3 s, float fDelim, int nRoadIndex, int nBranchIndex, GameObject pParent)
    {
        Vector3 dx = head - tail;
        dx.y = 0;
        Quaternion qRot = Quaternion.LookRotation(dx) * q;
        Vector3 offset = tail + dx * fDelim;
        /* 避免入口与地面重叠影响行车效果 */
        offset.y += s.y * 0.49f;
        ForkEntrance ent = ForkEntrance.CreateInstance(ref offset, ref qRot, ref s,
                pParent, nRoadIndex, nBranchIndex);
        return ent;
    }

    /// <summary>
    /// Chooses entrances for the joint between two consecutive segments; nRoadIndex is the index of
    /// branchNext. Any other combination, such as a two-way segment into a two-way segment, throws.
    /// </summary>
    protected void buildForkEntCondition(ref BranchInfo branchPrev, ref BranchInfo branchNext,
        ref Quaternion q, ref Vector3 s, int nRoadIndex, List<ForkEntrance> lstFork, GameObject pParent)
    {
        // Two-way into one-way: one entrance right at the start of the next segment, aimed from
        // its first waypoint to its second, so that branch needs at least two points.
        if (branchPrev.branch0 != null && branchPrev.branch1 != null &&
            branchNext.branch0 != null && branchNext.branch1 == null)
        {
            ForkEntrance fork = mkForkEnt(ref branchNext.branch0[0].position,
                ref branchNext.branch0[1].position, ref q, ref s, 0.0f, nRoadIndex, 0, pParent);
            lstFork.Add(fork);
        }
        else if (branchNext.branch0 != null && branchNext.branch1 != null &&
            branchPrev.branch0 != null && branchPrev.branch1 == null)
        {
            // One-way into two-way: one entrance per next branch, 85% of the way from the previous
            // segment's last waypoint to each branch's first, tagged with branch index 0 or 1.
            WPInfo prevPosition = branchPrev.branch0[branchPrev.branch0.Length - 1];
            WPInfo nextPosition = branchNext.branch0[0];
            WPInfo nextPosition2 = branchNext.branch1[0];

            ForkEntrance fork = mkForkEnt(ref prevPosition.position,
                ref nextPosition.position, ref q, ref s, 0.85f, nRoadIndex, 0, pParent);
            ForkEntrance fork2 = mkForkEnt(ref prevPosition.position,
                ref nextPosition2.position, ref q, ref s, 0.85f, nRoadIndex, 1, pParent);

            lstFork.Add(fork);
            lstFork.Add(fork2);
        }
        else if (branchNext.branch0 != null && branchPrev.branch0 != null &&
            branchNext.branch1 == null && branchPrev.branch1 == null)
        {
            // One-way into one-way: one entrance 85% of the way across the gap.
            WPInfo prevPosition = branchPrev.branch0[branchPrev.branch0.Length - 1];
            WPInfo nextPosition = branchNext.branch0[0];

            ForkEntrance fork = mkForkEnt(ref prevPosition.position,
                ref nextPosition.position, ref q, ref s, 0.85f, nRoadIndex, 0, pParent);

            lstFork.Add(fork);
        }
        else
        {
            throw new UnityException("数据错误！！！");
        }
    }

    /// <summary>
    /// Joins each segment to the next one. The last segment and segment 0 are always joined to close
    /// the loop.
    /// </summary>
    protected void buildForkEnt()
    {
        // Entrance scale is (0.25, 32, 21), and q adds a 90 degree yaw to each entrance's heading.
        Vector3 vScale = new Vector3(0.25f, 20.0f * 1.6f, 21.0f);
        Quaternion q = Quaternion.Euler(0.0f, 90, 0);

        GameObject go = new GameObject("forkent");

        List<ForkEntrance> lstFork = new List<ForkEntrance>();
        // Joins segment k-1 to segment k for k from 1 to Length-1, leaving once k reaches Length.
        // With a single segment, no joint is made here.
        int k = 0, j = roadData.Length;
        while (true)
        {
            BranchInfo branchPrev = roadData[k++];
            if (k >= j)
                break;
            BranchInfo branchCurrent = roadData[k];

            buildForkEntCondition(ref branchPrev, ref branchCurrent, ref q, ref vScale, k, lstFork, go);
        }

        // The closing joint goes from the last segment back to segment 0 and is tagged road index
        // 0. With one segment, segment 0 is joined to itself.
        buildForkEntCondition(ref roadData[roadData.Length - 1], ref roadData[0],
            ref q, ref vScale, 0, lstFork, go);
    }

    /// <summary>
    /// Any nonzero branch index returns branch1, which is null for a one-way segment.
    /// </summary>
    public WPInfo[] GetByroad(int nRoadIndex, int nBranchIndex)
    {
		BranchInfo pBranchInfo = roadData[nRoadIndex];
        if (nBranchIndex == 0)
		{
			return pBranchInfo.branch0;
		}
		else
		{
			return pBranchInfo.branch1;
		}
    }

    /// <summary>
    /// A positive branch ID picks branch1 and falls back to branch0 when the segment does not
    /// split; zero or negative picks branch0.
    /// </summary>
    public void GetWayPointInfo(WayPointID wpID, out WPInfo []pBranch, out WPInfo pWP)
	{
		// 获取当前的轨迹点
        if (wpID.nBranchID > 0)
        {
            pBranch = roadData[wpID.nRoadIndex].branch1;
            if (pBranch == null)
            {
                pBranch = roadData[wpID.nRoadIndex].branch0;
            }
        }
        else
        {
            pBranch = roadData[wpID.nRoadIndex].branch0;
        }
        pWP = pBranch[wpID.nWayPtIndex];
	}

    /// <summary>
    /// Runs only when the level's PoliceCarState is 1 and its track lists police data. One police
    /// object is created per entry and stored in m_activeItems.
    /// </summary>
    protected void initPoliceKarts()
    {
		if(LevelEnsure.levelData.PoliceCarState == 1)
		{
	        List<TrackPoliceCarData> lstPIs = LevelEnsure.levelData.getTrackData().trackPoliceCarDataList;
	        if (lstPIs != null && lstPIs.Count > 0)
	        {
		        m_activeItems = GmEvtHandler.CreatePolice(lstPIs.Count);
	            int i = 0, j = lstPIs.Count;
	            for (; i < j; ++i)
	            {
	                TrackPoliceCarData newPoliceData = lstPIs[i];
                    // Each entry supplies three values from parameter_1 plus two vectors built
                    // from the first three elements of parameter_2 and parameter_3.
                    PoliceKartInfo data = new PoliceKartInfo(
                        newPoliceData.parameter_1[0], newPoliceData.parameter_1[1],
                        newPoliceData.parameter_1[2],
                        new Vector3(newPoliceData.parameter_2[0], newPoliceData.parameter_2[1],
                        newPoliceData.parameter_2[2]),
                        new Vector3(newPoliceData.parameter_3[0], newPoliceData.parameter_3[1],
                        newPoliceData.parameter_3[2]));
                    
	                WPInfo pWP;
                    WPInfo[] pWPs;
                    GetWayPointInfo(data.wayPoint, out pWPs, out pWP);
	                // data.rotation is used as Euler angles in degrees.
	                Quaternion qRot = Quaternion.Euler(data.rotation);

	                m_activeItems[i].ColliderInitialize(pWPs, data.wayPoint.nWayPtIndex, ref data.position, ref qRot, null);
	            }
	        }
		}
    }
    
    /// <summary>
    /// Builds the start grid as rows of three slots stepping back from the start waypoint. The slot
    /// array has one slot per racer, with a minimum of 3.
    /// </summary>
    protected void initKarts(WPInfo[] startBranch, int nInitWPIndex, float []pKartPhyConfig)
    {
        Vector3 vDelta = startBranch[nInitWPIndex + 1].position - startBranch[nInitWPIndex].position;
        vDelta.y = 0;
        vDelta.Normalize();

        Quaternion qStart = Quaternion.LookRotation(vDelta);
        Vector3[] tempPosition = new Vector3[m_allRacers.Length > 2 ? m_allRacers.Length : 3];

        // CommAlg.calcPerpendicular3 receives the two start waypoints, 3.5 and the array; the
        // loops below treat its first three slots as the front row.
        CommAlg.calcPerpendicular3(startBranch[nInitWPIndex + 1].position, startBranch[nInitWPIndex].position, 3.5f, tempPosition);

        {// build the loop position
            // Row dy copies the front row 3.5 * dy units back along the start heading, using slot
            // n = dy*3 + i, and ends once n passes the array. For example, 8 racers fill row 1
            // with slots 3 to 5 and row 2 with slots 6 and 7.
            int dy = 1, end = 0;
            while (end == 0)
            {
                Vector3 offset = vDelta * (dy * -3.5f);
                for (int i = 0; i < 3; ++i)
                {
                    int n = dy * 3 + i;
                    if (n >= tempPosition.Length) 
                    {
                        end = 1; 
                        break;
                    }

                    tempPosition[n] = tempPosition[i] + offset;
                }

                ++dy;
            }
        }

        {// build row horizontal position
            // Rows from 1 onward are shifted 1.25 units sideways, odd rows one way and even rows
            // the other, while row 0 keeps its place.
            int i = 1, j = 0;
            while (j == 0)
            {
                Vector3 offset = (i & 0x01) == 0 ? Vector3.Cross(vDelta, Vector3.up) : Vector3.Cross(vDelta, Vector3.down);
                offset.Normalize();
                offset *= 1.25f;

                for (int k = 0; k < 3; ++k)
                {
                    int n = i * 3 + k;
                    if (n >= tempPosition.Length)
                    {
                        j = 1;
                        break;
                    }
                    tempPosition[n] += offset;
                }

                i++;
            }
        }

        for (int i = 0; i < tempPosition.Length; ++i)
            tempPosition[i].y += 0.2f;

        int racerIndex = 0;

        // Slots are handed out in reverse: racer 0, the player, gets the last slot and the last
        // racer gets slot 0. With 6 racers, the player starts in slot 5.
        int nPosDelta = m_allRacers.Length - 1;
        int k2 = m_allRacers.Length;
        while (racerIndex < k2)
        {
            if (m_allRacers[racerIndex] != null)
                m_allRacers[racerIndex].ColliderInitialize(roadData[0].branch0, nInitWPIndex, ref tempPosition[nPosDelta], ref qStart, pKartPhyConfig);
            racerIndex++;
            nPosDelta--;
        }
    }
    
    /// <summary>
    /// Distance in the horizontal plane only, so (0,5,0) to (3,0,4) is 5.
    /// </summary>
    protected static float dstxz(ref Vector3 v1, ref Vector3 v2)
    {
        float x = v1.x - v2.x;
        float z = v1.z - v2.z;
        return Mathf.Sqrt(x * x + z * z);
    }

    /// <summary>
    /// Advances nIndex while the next waypoint is horizontally closer than the current distance,
    /// reporting each crossing and recursing, so one call may pass several waypoints. It stops at
    /// the second-to-last index so that nIndex + 1 stays in range.
    /// </summary>
    protected void recFindNextWP(IKartObj racer, ref Vector3 racerPosition, float fDstCurrent, WPInfo[] branch, ref int nIndex)
    {
        if (nIndex > branch.Length - 2)
            return;

        float fDstNext = dstxz(ref racerPosition, ref branch[nIndex + 1].position);
        if (fDstNext < fDstCurrent)
        {
            ++nIndex;
            racer.ColliderOnWPCrossed(branch, nIndex);

            recFindNextWP(racer, ref racerPosition, fDstNext, branch, ref nIndex);
        }
    }
    
    /// <summary>
    /// The index is passed by reference, so the racer's own waypoint index moves in place. For a
    /// racer at (0,0,5) with current waypoint (0,0,0) at distance 5, the next waypoint (0,0,4) at
    /// distance 1 makes it advance; a following (0,0,8) at distance 3 is not closer than 1, so it
    /// stops.
    /// </summary>
    public void fixedUpdateRacer(IKartObj racer)
    {
        Vector3 racerPosition;
        Quaternion racerRotation;
        WPInfo []currentBranch = racer.pCurrentBranch;
        racer.GetRealTransform(out racerRotation, out racerPosition);

        float fDstCurrent = dstxz(ref currentBranch[racer.nCurrentWPIndexInBranch].position, ref racerPosition);
        recFindNextWP(racer, ref racerPosition, fDstCurrent, currentBranch, ref racer.nCurrentWPIndexInBranch);
    }
}
