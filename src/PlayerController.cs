/*
 * Drives the player's kart each physics step. It reads steering and drift input from RacingUI,
 * turns it into velocity and rotation through the chosen steer controller, and runs nitro, sound,
 * camera and particle feedback. ColliderInitialize must run first: it looks up child transforms
 * and prefabs, wires the drift callbacks into both SteerArg entries, hooks the UI sprint button to
 * toggleNitroStatus, and loads car stats into the nitro tank and the acceleration table. Each
 * step, the run effect calls updateRun, which asks updateNitroForce for extra speed; that method
 * compares the active boost with m_nLastSprint so that beginSprint and endSprint fire only on
 * transitions. Collisions arrive through onContact, sorted by tag, while race events, pickups and
 * control-mode changes arrive through RunCommand, and m_pAchivement is fed from most of these
 * paths.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mono.Data.Sqlite;
using UnityEngine.UI;

/// <summary>
/// Overrides the base kart hooks for setup, per-step update, contact handling, landing and
/// commands, and adds player-only input, audio and visual feedback.
/// </summary>
public class PlayerController : KartController
{
	#region MemberVar
	/// <summary>
	/// Two steering parameter sets: Cmd_SetCtrlMod sets index 0 up for normal steering and index 1
	/// for drifting, and onGameOver ends the drift through index 1.
	/// </summary>
	protected SteerArg[] 	m_pSteerArg;
	/// <summary>
	/// Steering strategy used by updateRun every step. In this class it is assigned only in
	/// RunCommand (gravity or button mode, then AISteerCtrl at race end), so a control-mode command
	/// must arrive before the first run step.
	/// </summary>
	protected SteerCtrl 	m_pSteer;

	/// <summary>
	/// Car top speed after initKartArg multiplies it by g_fBaseSpeed.
	/// </summary>
	protected float 		m_fMaxSpeed;
	
    /// <summary>
    /// The objects below are found by child name or loaded from Resources in ColliderInitialize.
    /// FindChild returns null for a missing child, so a renamed child fails there or on first use.
    /// </summary>
    protected Transform m_driftEffect;
    /// <summary>
    /// Found under the main camera rather than under the kart body.
    /// </summary>
    public Transform m_nitroEffect;
    protected Transform m_nitroEffectSpeed;
    protected AudioSource driftSound;
    protected AudioSource sprintSound;
    /// <summary>
    /// Parent for the short-lived pickup and checkpoint effects that RunCommand spawns.
    /// </summary>
    protected GameObject effectObj;
    protected GameObject eatCoinEffect;
    protected GameObject eatNitroEffect;
    protected GameObject passAccBordEffect;
    protected GameObject passCheckPoint;
    protected GameObject normalCar;
    protected AchievementInfo m_pAchivement;
    /// <summary>
    /// Copy of the car's acceleration table scaled by 0.04, passed to updateVelocity on every step.
    /// </summary>
    protected float[] m_pfAcceleration;
    /// <summary>
    /// The refillable player tank: drifting fills it and pickups add to it.
    /// </summary>
    protected NitroData m_nitroData;
    /// <summary>
    /// Points at m_nitroData while the player has toggled boost on, so consuming through it drains
    /// the player's tank.
    /// </summary>
    protected NitroData m_pSprint;
    /// <summary>
    /// A separate timed super boost that takes priority over m_pSprint while it exists.
    /// </summary>
    protected NitroData m_pSprint2;
    /// <summary>
    /// Boost source active on the previous step: 0 none, 1 normal, 2 super.
    /// </summary>
    protected int m_nLastSprint;
    /// <summary>
    /// Phone vibration switch, read from the "Shake" preference by SoundSet.
    /// </summary>
    bool isShake = true;
	#endregion
	#region Functions 'Artificial'
	/// <summary>
	/// Base setup runs first. setDefaultEffect then replaces effect slot 0, so m_pEffects must
	/// already hold a slot. RacingUI.instance and LevelEnsure._userCarData must be set before this
	/// is called.
	/// </summary>
	public override void ColliderInitialize(RoadInfo.WPInfo[] pByroad, int nWPIndex, 
		ref Vector3 pos, ref Quaternion rotation, float[] pPhyConfig)
	{
		base.ColliderInitialize(pByroad, nWPIndex, ref pos, ref rotation, pPhyConfig);
		
		setDefaultEffect();
		
		
		g_nRaceState = raceState.Waiting;

        g_pFireParticle = Resources.Load("ParticleEffect/huohua") as GameObject;
        g_pFireParticle2 = Resources.Load("ParticleEffect/huohua2") as GameObject;
        g_pLandingDustyParticle = Resources.Load("ParticleEffect/luodihui") as GameObject;
        m_driftEffect = m_gmKart.transform.FindChild("piaoyiTeXiao");
        m_nitroEffect = Camera.main.transform.FindChild("FengXian");
        m_nitroEffectSpeed = m_gmKart.transform.FindChild("jiasu");
        driftSound = m_gmKart.transform.FindChild("SkidSoundObject").GetComponent<AudioSource>();
        sprintSound = m_gmKart.transform.FindChild("SprintSoundObject").GetComponent<AudioSource>();
        effectObj = m_gmKart.transform.FindChild("EatExplosion").gameObject;
        eatCoinEffect = Resources.Load("GameInProp/EatCoin") as GameObject;
        eatNitroEffect = Resources.Load("GameInProp/EatNitro") as GameObject;
        passAccBordEffect = Resources.Load("GameInProp/EatSpeed") as GameObject;
        passCheckPoint = Resources.Load("GameInProp/EatCheckPoint") as GameObject;
        normalCar = m_gmKart.transform.FindChild("CarBody/NormalCar").gameObject;

        // Both entries get the same drift callbacks. The fields are written through the array
        // index so the stored elements themselves are updated.
        m_pSteerArg 			= new SteerArg[2];
		for (int i = 0; i < m_pSteerArg.Length; ++i)
		{
			m_pSteerArg[i].m_pfnBeginDrift 			= beginDrift;
			m_pSteerArg[i].m_pfnEndDrift 			= endDrift;
			m_pSteerArg[i].m_pfnAccumulateDrift 	= accumulateDrift;
		}

		// Must be created before initKartArg below, which calls InitAsNormal on it.
		m_nitroData = new NitroData();
		// No boost is active at the start, so the first updateNitroForce call returns 0.
		m_pSprint = m_pSprint2 = null;
		// From here on, the UI sprint button toggles the normal boost. ColliderFinalize unhooks
		// it.
		RacingUI.instance.m_pfnSprintTrigger = toggleNitroStatus;

        m_gmKart.gameObject.transform.FindChild("MiniMapPoint").gameObject.SetActive(false);

        UserCarData usc = LevelEnsure._userCarData;
        initKartArg(usc.getCarDataMessage().carName, usc.GetTotalMaxSpeedQuotiety(), 
            usc.GetTotalCarAcceleration(), 
            usc.GetTotalfNitroMxSpeed(),   usc.GetTotalDriftQuotiety(),
            usc.GetTotalCarNitrogen(),    usc.GetTotalfDirftNitroAccl(),
            usc.accelerationConsumeNitrogen(), usc.GetTotalSteerControl(), 
            usc.getTotalHealth()/usc.getTotalHealth(), 
            usc.getDamageHealth()/usc.getTotalHealth());

		// The perfect-drive effect starts here. Rail contact resets it and race end removes it.
		putEffect(nEffect_Prefectdrive, null);

		// Created last. The drift and sprint callbacks that use it only fire once steps begin.
		m_pAchivement = new AchievementInfo();
		m_pAchivement.Initialize(this);

    }

    /// <summary>
    /// A "Sound" preference of 0 (the default) turns audio on, and any other value mutes it. For
    /// "Shake", 0 enables vibration, 1 disables it, and any other value leaves isShake as it was.
    /// </summary>
    public void SoundSet()
    {
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            driftSound.mute = false;
            sprintSound.mute = false;
            m_gmKart.gameObject.transform.GetComponent<AudioSource>().volume = 0.8f;
            // volume is used for every PlayClipAtPoint one-shot in this class.
            volume = 1;
        }
        else
        {
            driftSound.mute = true;
            sprintSound.mute = true;
            m_gmKart.gameObject.transform.GetComponent<AudioSource>().volume = 0f;
            volume = 0;
        }

        if (PlayerPrefs.GetInt("Shake", 0) == 0)
        {
            isShake = true;
        }
        else if (PlayerPrefs.GetInt("Shake", 0) == 1)
        {
            isShake = false;
        }
        if (CameraController.g_pMainCamera != null)
        {
            CameraController.g_pMainCamera.PlayBackGroundSound();
        }
    }

	/// <summary>
	/// Forces the drift feedback off through the drift entry, and turns the sprint feedback off
	/// directly instead of waiting for updateNitroForce.
	/// </summary>
	public void  onGameOver()
	{
		endDrift(0.0f, ref m_pSteerArg[1]);
		endSprint(0);
	}

	/// <summary>
	/// True during either the normal or the super boost. OnAIContactPlayer uses it to choose ram or
	/// bump handling.
	/// </summary>
	public override bool IsOnNitro()
	{
		return m_pSprint != null || m_pSprint2 != null;
	}
	#endregion

	#region Functions 'Event CallBack'
	
	/// <summary>
	/// Stored as m_pfnBeginDrift in both SteerArg entries. It brings up skid audio and the drift
	/// effect, and moves the camera.
	/// </summary>
	protected void beginDrift(float fSteer, ref SteerArg arg)
	{
        driftSound.volume = 1;
        m_driftEffect.gameObject.SetActive(true);

        m_pAchivement.beginDrift();

		CameraController ctrl = CameraController.g_pMainCamera;
		if (ctrl != null)
		{
			ctrl.beginDriftMoveCamera();
		}
	}
	
	/// <summary>
	/// Also clears the UI drift flag, besides muting skid audio and moving the camera back.
	/// </summary>
	protected void endDrift(float fSteer, ref SteerArg arg)
	{
        driftSound.volume = 0;
        m_driftEffect.gameObject.SetActive(false);
        m_pAchivement.endDrift();
        RacingUI.instance.bDrift = false;

		CameraController ctrl = CameraController.g_pMainCamera;
		if (ctrl != null)
		{
			ctrl.endDriftMoveCamera();
		}
	}
	
	/// <summary>
	/// Runs while drifting. It refills the tank by m_fNitroProduction × timeScale, capped at
	/// capacity. The achievement receives a fixed step of 1/targetFrameRate (0.0167 s at 60) rather
	/// than a measured delta.
	/// </summary>
	protected void accumulateDrift(float fSteer, ref SteerArg arg)
	{
		m_pAchivement.accumulateDrift(ref m_velocity, 1.0f / Application.targetFrameRate);
		m_nitroData.AccumulateNitro();
	}
	
	/// <summary>
	/// Virtual; updateNitroForce calls it once when the boost source changes to normal (1) or super
	/// (2).
	/// </summary>
	protected virtual void beginSprint(NitroData pNitro, int nNewState)
	{
        m_nitroEffect.gameObject.SetActive(true);
        m_nitroEffectSpeed.gameObject.SetActive(true);
        sprintSound.volume = 1;
        sprintSound.Play();

        m_pAchivement.beginSprint();

        CameraController ctrl = CameraController.g_pMainCamera;
        if (ctrl != null)
        {
            ctrl.beginSprintMoveCamera();
        }
	}
	
	/// <summary>
	/// Called when no boost remains, and from onGameOver.
	/// </summary>
	protected virtual void endSprint(int nNewState)
	{
        m_pAchivement.endSprint();
        m_nitroEffect.gameObject.SetActive(false);
        m_nitroEffectSpeed.gameObject.SetActive(false);
        sprintSound.volume = 0;
        sprintSound.Stop();
        CameraController ctrl = CameraController.g_pMainCamera;
        if (ctrl != null)
        {
            ctrl.endSprintMoveCamera();
        }
	}
	
	/// <summary>
	/// When ConsumptNitro reports an empty tank, this nulls the caller's field (m_pSprint or
	/// m_pSprint2) through ref, so the next updateNitroForce call sees no boost. Nulling m_pSprint
	/// leaves m_nitroData itself in place.
	/// </summary>
	protected virtual void onSprint(ref NitroData pNitro)
	{
        if (!pNitro.ConsumptNitro())
        {
            pNitro = null;
        }

        m_pAchivement.accumulateSprint(ref m_velocity, 1.0f / Application.targetFrameRate);
	}
	#endregion

	#region Functions 'Normal Logic'
	/// <summary>
	/// Moves trn's position around center by angle degrees about axis, then sets its rotation to q
	/// conjugated by the old rotation.
	/// </summary>
	static void qRotateAround(Transform trn, Vector3 center, Vector3 axis, float angle)
	{
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		Vector3 v = trn.position;
		
		Vector3 vCenter = v - center;
		vCenter 		= q * vCenter;
		trn.position	= center + vCenter;
		
		Quaternion qOld = trn.rotation;
		trn.rotation = Quaternion.Inverse(qOld) * q * qOld;
	}

	/// <summary>
	/// Ignored while a super boost runs. Otherwise it switches the normal boost off, or switches it
	/// on only if the tank holds more than 0.
	/// </summary>
	protected void toggleNitroStatus()
	{
		if (m_pSprint2 != null)
		{
			return;
		}

		if (m_pSprint != null)
		{
			m_pSprint = null;
		}
		else if (m_nitroData.HasNitro())
		{
			m_pSprint = m_nitroData;
		}
	}

	/// <summary>
	/// Each call builds a fresh NitroData, so a new pickup restarts the full 5 seconds. At
	/// targetFrameRate 60 that is 300 units, consumed at 1 per step at timeScale 1, so it lasts 300
	/// steps.
	/// </summary>
	protected void boostSuperSpeed2()
	{
        UserCarData usc = LevelEnsure._userCarData;
		m_pSprint2 = new NitroData();
		m_pSprint2.InitAsSuperBoost(5.0f, usc.GetTotalfNitroMxSpeed());
	}

    /// <summary>
    /// Priority is super, then normal, then none. The step that starts a source calls beginSprint
    /// but not onSprint, so nothing is consumed on that step. The force is read before onSprint, so
    /// the step that empties the tank still returns it. When a super boost ends while m_pSprint is
    /// set, m_nLastSprint goes from 2 to 1, and beginSprint runs again without endSprint.
    /// </summary>
    protected float updateNitroForce()
    {
        float ret;
        if (m_pSprint2 != null)
        {
            ret = m_pSprint2.m_fNitroAddSpeed;
            if (m_nLastSprint != 2)
            {
                beginSprint(m_pSprint2, 2);
                m_nLastSprint = 2;
            }
            else
            {
                onSprint(ref m_pSprint2);
            }
        }
        else if (m_pSprint != null)
        {
            ret = m_pSprint.m_fNitroAddSpeed;
            if (m_nLastSprint != 1)
            {
                beginSprint(m_pSprint, 1);
                m_nLastSprint = 1;
            }
            else
            {
                onSprint(ref m_pSprint);
            }
        }
        else
        {
            if (m_nLastSprint != 0)
            {
                endSprint(0);
                m_nLastSprint = 0;
            }

            ret = 0;
        }
        return ret;
    }
    #endregion

    #region Phy effect
    /// <summary>
    /// Finalizes whatever was in slot 0, then installs a run effect that calls updateRun.
    /// </summary>
    protected override void setDefaultEffect()
    {
        int i = 0;
        if (null != m_pEffects[i]) m_pEffects[i].EffFinalize();
        m_pEffects[i] = new KartEffects.KartRunEffect(this, updateRun);
    }

    /// <summary>
    /// Order per step: boost force, velocity, steering physics, steering pose, road pitch, shadow.
    /// Steering uses the velocity that updateVelocity has just produced.
    /// </summary>
    public void updateRun(float fDelta)
    {
        float fNitroForce = updateNitroForce();

        updateVelocity(m_fMaxSpeed, fNitroForce, m_pfAcceleration);

        Quaternion rot;

        float angle = RacingUI.instance.nSteerValue;

        // While airborne or before the start, steering is zeroed and drift is cancelled.
        if (IsFlying() || g_nRaceState == raceState.Waiting)
        {
            angle = 0.0f;
            RacingUI.instance.bDrift = false;
        }
        m_pSteer.MovePhy(m_pSteerArg, ref m_velocity, angle, RacingUI.instance.bDrift);
   
            // UpdateMod also outputs rot, which the shadow code below reuses.
            m_pSteer.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, angle, 
				out rot);

        // m_fRoadRotX is in radians; 57.29578 converts it to degrees. For example, 0.1 rad pitches
        // the body by 5.73° and lifts it by 0.015.
        m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * 57.29578f, 0, 0);
        m_gmKart.transform.position += new Vector3(0, m_fRoadRotX * 0.15f, 0);

        if (IsFlying())
        {
            float fRadius;
            Vector3 dir;
            RaycastHit hit;

            // The ray has unlimited length, hits road colliders only, and starts one unit below
            // the kart's own transform. If it misses, the shadow keeps its last pose.
            fRadius = float.MaxValue;
            dir = -transform.up;

            Ray ray = new Ray(transform.TransformPoint(0, -1.0f, 0), dir);
            if (Physics.Raycast(ray, out hit, fRadius, IKartObj.g_nLayerMask_RoadOnly))
            {
                m_gmShadow.transform.rotation = transform.rotation * Quaternion.Euler(m_fRoadRotX * 57.29578f, 0, 0) * rot;
                m_gmShadow.transform.position = hit.point + new Vector3(0, 0.15f, 0);
            }
        }
        else
        {
            updateKartShadow(ref rot);
        }
    }

    /// <summary>
    /// After the base update, this spins and steers the wheel meshes and reports speed to the
    /// achievement tracker.
    /// </summary>
    public override void ColliderUpdate(float fDelta)
    {
        base.ColliderUpdate(fDelta);

        updateWheel(m_pWheels, RacingUI.instance.nSteerValue, m_velocity.z, transform);

        m_pAchivement.onRunning(ref m_velocity, fDelta);
    }

    /// <summary>
    /// Every wheel spins about x by g_fPhyKartHeight × speed each call, and only the first two are
    /// steered, so wheels needs at least two entries. Input within ±0.01 counts as straight. Going
    /// left to right passes through straight: with fLR 0.5 and last state -1, one call zeroes the
    /// wheels (state 0) and the next sets 15° (state 1).
    /// </summary>
    protected void updateWheel(Transform[] wheels, float fLR, float fSpeed, Transform chassisTrn)
    {
        for (int i = 0; i < wheels.Length; ++i) wheels[i].Rotate(g_fPhyKartHeight * fSpeed, 0, 0);

        if (fLR < -0.01f)
        {
            if (m_nLastWlRotY < 0)
            {
                return;
            }
            else if (m_nLastWlRotY > 0)
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = Vector3.zero;
                }
                m_nLastWlRotY = 0;
            }
            else
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = new Vector3(0, -15f, 0);
                }
                m_nLastWlRotY = -1;
            }
        }
        else if (fLR > 0.01f)
        {
            if (m_nLastWlRotY > 0)
            {
                return;
            }
            else if (m_nLastWlRotY < 0)
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = Vector3.zero;
                }
                m_nLastWlRotY = 0;
            }
            else
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = new Vector3(0, 15f, 0);
                }
                m_nLastWlRotY = 1;
            }
        }
        else
        {
            if (m_nLastWlRotY < 0)
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = Vector3.zero;
                }
                m_nLastWlRotY = 0;
            }
            else if (m_nLastWlRotY > 0)
            {
                for (int i = 0; i < 2; ++i)
                {
                    Transform trn = wheels[i];
                    trn.localEulerAngles = Vector3.zero;
                }
                m_nLastWlRotY = 0;
            }
        }
    }
    #endregion

    #region Functions 'Event Listener'
    /// <summary>
    /// Dispatches on the collider's tag. WMZ_Road, WMZ_Player and unknown tags do nothing.
    /// </summary>
    public override void onContact(Collider contactObj, ControllerColliderHit hitObj)
    {
        Transform trn_this = transform;
        var go = contactObj.gameObject;
        switch (go.tag)
        {
            case "WMZ_ForkEnt":
                {
                    onContact_ForkEnt(go);
                }
                break;

            case "WMZ_Rail":
                {
                    // Contact point in kart-local space. It sets where the spark spawns below.
                    Vector3 locPoint = transform.InverseTransformPoint(hitObj.point);
                    
                    RoadInfo.g_currentRoad.OnPlayerContactRail( this, ref locPoint );

                    onContact_Rail(0.2f);
                    // Above 16, each rail contact takes 5% off forward speed; for example, 20
                    // becomes 19.
                    if (m_velocity.z > 16.0f)
                    {
                        m_velocity.z *= 0.95f;
                    }
                    
                    /// @Effect 
                    KartEffects.IEffect eff = getEffect(nEffect_Prefectdrive);
                    // The perfect-drive effect is gone after race end, hence the null check.
                    if (eff != null)
                    {
                        eff.RunCommand(KartEffects.EffCmd.Reset, null, null);
                    }
                    if (isShake)
                    {
                        ToolsUtil.phoneShake(50);
                    }

                    Transform trn = transform;

                    Transform trnBdy = m_gmKart.transform;
                    // The particle's name works as a guard, so only one rail spark exists at a
                    // time. Each one is destroyed after 0.5 s.
                    if (trnBdy.FindChild("__contact_rail_fire_particle__") == null)
                    {
                        Vector3 locPos = new Vector3();
                        // Clamped to a box around the body: x within ±0.4, y 0 to 0.5, z from -2.3
                        // to the kart length.
                        locPos.x = Mathf.Clamp(locPoint.x, -0.4f, 0.4f);
                        locPos.y = Mathf.Clamp(locPoint.y, 0, 0.5f);
                        locPos.z = Mathf.Clamp(locPoint.z, -2.3f, g_fPhyKartLength);
                        GameObject particleObj = Instantiate(g_pFireParticle, trn.TransformPoint(locPos), Quaternion.identity) as GameObject;
                        particleObj.name = "__contact_rail_fire_particle__";
                        AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.startAudio[3], transform.position, volume);
                        particleObj.gameObject.transform.parent = trnBdy;
                        particleObj.transform.localEulerAngles = new Vector3(0, 45.0f, 0);
                        Destroy(particleObj.gameObject, 0.5f);
                    }
                }break;
            case "WMZ_Road":
                {
                }break;
            case "WMZ_QuaterPipe":
                {
                    onContact_QuaterPipe(go);
                    resetDirectionY();
                    PlayEffect_QuaterPipe();
                }break;
            case "WMZ_AI":// 碰撞到AI
                {
                    Vector3 hitPos = hitObj.point;
                    // Looks up the other kart's controller as an AI object and hands it to the
                    // shared kart-contact handler.
                    KartController pKart = getComponentIKartObj(go, IKartObj.eObjType_AI);

					OnAIContactPlayer(pKart, hitPos);
                }break;
			case "WMZ_Player":	// 碰撞到Player
				{
				}break;
			case "WMZ_DynamicObstacle":	//碰撞到障碍物
				{
                    onContact_DynamicObstacle(hitObj);
				}
				break;
            case "WMZ_DynamicObstacle2":	//碰撞到障碍物
                {
                    onContact_DynamicObstacle2(hitObj);
                }
                break;
            case "WMZ_Police":	//碰撞到巡警
                {
                    Vector3 hitPos = hitObj.point;
                    KartController pKart = getComponentIKartObj(go, IKartObj.eObjType_Police);
                    // Police contact goes through its own handler with this kart and the police
                    // kart.
                    onContact_Kart2Police(this, pKart, hitPos);
                } break;
			default:
				break;
		}
    }

    /// <summary>
    /// While boosting, a hit at local z above -0.1 (ahead of the kart) crashes the AI and counts it
    /// as destroyed, and a hit from behind skips that part. Without boost, the camera and phone
    /// shake and the normal bump runs. In both cases the road is notified and a spark spawns.
    /// </summary>
    public override void OnAIContactPlayer(KartController pAI, Vector3 worldPos)
	{
		
		Transform trn = transform;
        Transform trnBdy = m_gmKart.transform;
		Vector3 hitPos = trn.InverseTransformPoint(worldPos);

        if (IsOnNitro())
		{
			if (hitPos.z > -0.1f) 
			{
                pAI.PlayEffect_Crashed(ref worldPos);
				CameraController.g_pMainCamera.CollisionInit( worldPos );
				m_nitroEffect.gameObject.SetActive(false);

				m_pAchivement.OnDestroyKart(pAI);
			}
		}
		else
		{
            CameraController.g_pMainCamera.CamShockYOnce();
            if (isShake)
            {
                ToolsUtil.phoneShake(50);
            }
            onContact_PlayerVSAI( this, pAI, worldPos );
		}

        RoadInfo.g_currentRoad.OnKartContactKart(this, pAI, ref hitPos);

        if (trnBdy.FindChild("__contact_kart_fire_particle__") == null)
        {
            Vector3 locPos = new Vector3();
            // Unlike the rail spark, x is clamped from -1.3 to the kart width, and the spark takes
            // the kart's rotation.
            locPos.x = Mathf.Clamp(hitPos.x, -1.3f, g_fPhyKartWidth);
            locPos.y = Mathf.Clamp(hitPos.y, 0, 0.5f);
            locPos.z = Mathf.Clamp(hitPos.z, -2.3f, g_fPhyKartLength);
            GameObject particleObj = Instantiate(g_pFireParticle2, trn.TransformPoint(locPos), trn.rotation) as GameObject;
            particleObj.name = "__contact_kart_fire_particle__";
            AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.startAudio[3], transform.position, volume);
            particleObj.gameObject.transform.parent = trnBdy;
            Destroy(particleObj.gameObject, 0.5f);
        }
    }

    protected override void OnFlying(float fFlyTm)
    {
        base.OnFlying(fFlyTm);

        // Passes the flight time and a fixed 1/targetFrameRate step to the achievement tracker.
        m_pAchivement.OnFlying(fFlyTm, ref m_velocity, 1.0f / Application.targetFrameRate);
    }

    protected override void onLanding(float fFlyTm)
    {
        CameraController.g_pMainCamera.CamShockXOnce();
        CameraController.g_pMainCamera.PullCamera(1.0f, 0.65f ,1.25f);
        // Loads the animator controller before handing the Animator to the landing effect.
        Animator a = normalCar.transform.parent.gameObject.GetComponent<Animator>();
        a.runtimeAnimatorController = Resources.Load("Animator/NormalCar") as RuntimeAnimatorController;
        putEffect(nEffect_Landing, a);
        GameObject particleObj = Instantiate(g_pLandingDustyParticle, transform.position, Quaternion.identity) as GameObject;
        particleObj.transform.parent = m_gmKart.transform;
        // Dust follows the body and is removed after 1 s.
        Destroy(particleObj, 1.0f);
        m_pAchivement.onLanding(fFlyTm);
    }

    public override int ColliderFinalize()
    {
        // Unhooks the UI button so it no longer calls into this kart, sets the shared race state
        // to Over, and clears the shared spark prefabs.
        RacingUI.instance.m_pfnSprintTrigger = null;
        g_nRaceState = raceState.Over;

        g_pFireParticle = null;
        g_pFireParticle2 = null;

		return -1;
    }
    #endregion

	#region Functions 'Achievement'
	public float GetNitroCnt()
	{
		// Fill fraction from 0 to 1. With zero capacity the float division gives NaN.
		return m_nitroData.GetNitroCnt();
	}

	public float GetSpeed()
	{
		// Reads the character controller's actual velocity, not m_velocity.
		return m_pController.velocity.magnitude;
	}

	public AchievementInfo GetPlayerAchievement()
	{
		return m_pAchivement;
	}

	/// <summary>
	/// Applies one race command. dt.f1 carries each command's argument, and Cmd_GetDmgHP also
	/// returns a value through it. The method always returns 0.
	/// </summary>
	public override int RunCommand(objCmd cmd, ref cmdData dt)
	{
        switch (cmd)
        {
            case objCmd.Cmd_IncAccelerator:
                {
                    // Adds dt.f1 times capacity, capped; for example, capacity 100 and f1 0.25 add
                    // 25. A super boost also starts.
                    m_nitroData.IncNitro(dt.f1);
                    boostSuperSpeed2();
                    AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.propAudio[1], transform.position, volume);
                    GameObject bordObj = Instantiate(passAccBordEffect) as GameObject;
                    bordObj.transform.parent = effectObj.transform;
                    bordObj.transform.localPosition = Vector3.zero;
                    bordObj.transform.localEulerAngles = Vector3.zero;
                    Destroy(bordObj, 0.5f);
                    NewPlayerGuideFunc.FirstAccBordGuide();
                } break;
            case objCmd.Cmd_IncCoin:
                {
                    m_pAchivement.increaseCoin(dt.f1);
                    AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.propAudio[0], transform.position, volume);
                    // The sound plays for every coin, but the visual effect is limited to once per
                    // 0.2 s.
                    if (time < Time.time)
                    {
                        time = Time.time+0.2f;
                        GameObject effetObj = Instantiate(eatCoinEffect) as GameObject;
                        effetObj.transform.parent = effectObj.transform;
                        effetObj.transform.localPosition = Vector3.zero;
                        effetObj.transform.localEulerAngles = Vector3.zero;
                        Destroy(effetObj, 0.5f);
                    }
                } break;
            case objCmd.Cmd_IncNitro:
                {
                    m_nitroData.IncNitro(dt.f1);
                    AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.propAudio[0], transform.position, volume);
                    GameObject effetObj = Instantiate(eatNitroEffect) as GameObject;
                    effetObj.transform.parent = effectObj.transform;
                    effetObj.transform.localPosition = Vector3.zero;
                    effetObj.transform.localEulerAngles = Vector3.zero;
                    Destroy(effetObj, 0.5f);
                    NewPlayerGuideFunc.FirstEatNitroGuide();
                } break;
            case objCmd.Cmd_SuperNitro:
                {
                    boostSuperSpeed2();
                } break;
            case objCmd.Cmd_GetDmgHP:
                {
                    // Returns the damage health by writing it into the caller's dt.
                    dt.f1 = m_fDmgHp;
                } break;
            case objCmd.Cmd_OnRaceOver:
                {
                    g_nRaceState = raceState.Over;
                    onGameOver();
                    closeAudioSource();
                    // From here on, updateRun steers through AISteerCtrl and drift feedback stops.
                    m_pSteer = new AISteerCtrl();
                    removeEffect(nEffect_Prefectdrive);
                } break;
            case objCmd.Cmd_OnRaceStart:
                {
                    g_nRaceState = raceState.Start;
                } break;
            case objCmd.Cmd_ContactAdjSpeed:
                {
                    m_velocity.z *= dt.f1;
                    // Scales forward speed by dt.f1, then caps it at 155 (for example, 150 × 1.1 =
                    // 165 becomes 155). There is no lower bound.
                    if (m_velocity.z > 155)
                    {
                        m_velocity.z = 155;
                    }
                } break;
            case objCmd.Cmd_SetCtrlMod:
                {
                    float fSteerCtrl;
                    UserCarData ucd = LevelEnsure._userCarData;
                    fSteerCtrl = ucd.GetTotalSteerControl();
                    float fDgreeDrift = ucd.GetTotalDriftQuotiety();
                    // Only 2 selects gravity control; any other value selects buttons. Index 0
                    // gets the normal angle and steer control, and index 1 gets the drift angle
                    // and drift quotient.
                    if (dt.f1 == 2)
                    {
                        float gNor, gDr;
                        ucd.getGravityAngle(out gNor, out gDr);
                        m_pSteer = new GravitySteerCtrl();
                        m_pSteerArg[0].SetGravityNormal(transform, this, gNor, fSteerCtrl);
                        m_pSteerArg[1].SetGravityDrift(transform, this, gDr, fDgreeDrift);
                    }
                    else
                    {
                        float bNor, bDr;
                        ucd.getButtonAngle(out bNor, out bDr);
                        m_pSteer = new ButtonSteerCtrl();
                        m_pSteerArg[0].SetButtonNormal(transform, this, bNor, fSteerCtrl);
                        m_pSteerArg[1].SetButtonDrift(transform, this, bDr, fDgreeDrift);
                    }
                } break;
            case objCmd.Cmd_UpdateAudioCfg:
                {
                    SoundSet();
                } break;
            case objCmd.Cmd_OnEnable:
                {
                    // A positive value restores audio from preferences; zero or negative mutes it.
                    if (dt.f1 > 0)
                    {
                        SoundSet();
                    }
                    else
                        closeAudioSource();
                } break;
            case objCmd.Cmd_CrossCheckPt:
                {
                    AudioSource.PlayClipAtPoint(CameraController.g_pMainCamera.propAudio[1], transform.position, volume);
                    GameObject effetObj = Instantiate(passCheckPoint) as GameObject;
                    effetObj.transform.parent = effectObj.transform;
                    effetObj.transform.localPosition = Vector3.zero;
                    effetObj.transform.localEulerAngles = Vector3.zero;
                    Destroy(effetObj, 0.5f);
                } break;
            default:
                break;
        }
		return 0;
	}

    /// <summary>
    /// Mutes skid and sprint audio and one-shots, and stops background sound. Unlike SoundSet, it
    /// leaves the kart body AudioSource volume untouched.
    /// </summary>
    public void closeAudioSource()
    {
        driftSound.mute = true;
        sprintSound.mute = true;
        volume = 0;
        if (CameraController.g_pMainCamera != null)
        {
            CameraController.g_pMainCamera.StopBackGroundSound();
        }
    }
	#endregion

	#region Functions 'Achievement'

	/// <summary>
	/// Copies the acceleration table before scaling, so the caller's array is not changed (a value
	/// of 50 becomes 2). Max speed is multiplied by g_fBaseSpeed, and the tank starts empty.
	/// </summary>
	protected void initKartArg( string carName, float fMxSpeed, float[] fAcclSpeed, float fNitroMxSpeed, 
		float fSkidReduceTurnMax, float fNitroMxCapacity, float fDirftNitroAccl, 
        float fNitroReducePerUpdate, float steerControl, float maxHealth, float dameHealth)
	{

        Debug.LogFormat("maxspeed{0}, acclSpeed{1}, nitroSpeed{2}, driftMaxTurn{3}, nitroCapacity{4}, nitroAccl{5}",
            fMxSpeed, fAcclSpeed, fNitroMxSpeed, fSkidReduceTurnMax, fNitroMxCapacity, fDirftNitroAccl);
        fSkidReduceTurnMax *= 1.2f;
        m_fDmgHp = dameHealth;
        m_pfAcceleration = fAcclSpeed.Clone() as float[];
        for (int i = 0; i < m_pfAcceleration.Length; i++)
        {
            m_pfAcceleration[i] *= 0.04f;
        }
        m_fMaxSpeed = fMxSpeed * g_fBaseSpeed;
        m_nitroData.InitAsNormal(fNitroMxCapacity, fNitroReducePerUpdate, fDirftNitroAccl, fNitroMxSpeed);
	}

    #endregion

    #region NitroData
    /// <summary>
    /// A nitro tank measured in per-step units. Production and consumption are both scaled by
    /// Time.timeScale. It serves both as the refillable tank and as the timed super boost.
    /// </summary>
    protected class NitroData
    {
        public float m_fCurrentNitro;
        public float m_fNitroCapacity;
        public float m_fNitroConsumption;
        public float m_fNitroProduction;
        public float m_fNitroAddSpeed;
        public NitroData()
        { }

        public void initZero()
        {
            m_fCurrentNitro = 0;
            m_fNitroCapacity = 0;
            m_fNitroConsumption = 0;
            m_fNitroProduction = 0;
            m_fNitroAddSpeed = 0;
        }

        public void InitAsSuperBoost(float fDuration, float fForce)
        {
            // Duration is converted to steps at the target frame rate, and the tank starts full.
            m_fCurrentNitro = fDuration * Application.targetFrameRate;
            m_fNitroCapacity = m_fCurrentNitro;
            m_fNitroConsumption = 1;
            m_fNitroProduction = 0;
            m_fNitroAddSpeed = fForce * 22.5f;
            
        }

        public void InitAsNormal(float fCapacity, float fConsumption, float fProduction, float fAddSpeed)
        {
            m_fCurrentNitro = 0;
            m_fNitroCapacity = fCapacity;
            m_fNitroConsumption = fConsumption;
            m_fNitroProduction = fProduction;
            // Both init paths multiply the added speed by 22.5.
            m_fNitroAddSpeed = fAddSpeed * 22.5f;

        }

        public void SetNitroConsumption(float fConsumption)
        {
            m_fNitroConsumption = fConsumption;
        }

        public void SetNitroProduction(float fProduction)
        {
            m_fNitroProduction = fProduction;
        }

        public bool HasNitro()
        {
            return m_fCurrentNitro > 0;
        }

        public void SetNitroCapacity(float fCapacity)
        {
            m_fNitroCapacity = fCapacity;
        }

        /// <summary>
        /// Called once per drift step. It is capped at capacity, with no lower bound.
        /// </summary>
        public void AccumulateNitro()
        {
            m_fCurrentNitro += m_fNitroProduction * Time.timeScale;
            if (m_fCurrentNitro > m_fNitroCapacity)
                m_fCurrentNitro = m_fNitroCapacity;
        }

        /// <summary>
        /// Returns false only on the step that would go below zero, clamping to 0. With 1 left and
        /// consumption 1, the tank reaches 0 and returns true, and the next call returns false.
        /// </summary>
        public bool ConsumptNitro()
        {
            m_fCurrentNitro -= m_fNitroConsumption * Time.timeScale;
            if (m_fCurrentNitro < 0)
            {
                m_fCurrentNitro = 0;
                return false;
            }
            return true;
        }

        public void IncNitro(float fNitro)
        {
            // fNitro is a fraction of capacity, not an absolute amount.
            m_fCurrentNitro += m_fNitroCapacity * fNitro;
            if (m_fCurrentNitro > m_fNitroCapacity)
                m_fCurrentNitro = m_fNitroCapacity;
        }

        public float GetNitroCnt()
        {
            return m_fCurrentNitro / m_fNitroCapacity;
        }
    };
	#endregion

	#region MemberVar 'Avatar (Kart A.D.)'
	/// <summary>
	/// Set by initKartArg and reported through Cmd_GetDmgHP.
	/// </summary>
	protected float m_fDmgHp;
    #endregion

    #region Wheel
    /// <summary>
    /// Wheel steering state for updateWheel: -1 left, 0 straight, 1 right.
    /// </summary>
    protected int m_nLastWlRotY;
    #endregion

    private static Dictionary<string, int> cg;
    /// <summary>
    /// Earliest Time.time at which the next coin effect may spawn.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// One-shot clip volume, set to 1 or 0 by SoundSet and to 0 by closeAudioSource.
    /// </summary>
    private float volume;
}
