/*
 * Moves a kart with a CharacterController and keeps a small set of timed visual effects for it.
 * ColliderFixedUpdate decays the accumulated impulse and moves the kart. It then casts two rays
 * downward to ease the road pitch (m_fRoadRotX) and to count airborne time, which drives the
 * OnFlying and onLanding hooks. Contact handlers push the karts involved apart through
 * ApplyImpulse, or change m_velocity, and velocity is only advanced once the shared static race
 * state leaves Waiting. Effects live in a four-slot array addressed by the low 16 bits of an
 * effect id, are ticked by ColliderUpdate, and are dropped once their UpdateDelta returns false.
 */
using UnityEngine;

public class KartController : IKartObj {

    /// <summary>
    /// In each effect id, the low 16 bits are the slot in m_pEffects and the high bits tell the
    /// effect kinds apart. Runner, Crashed, Quaterpipe and Rollerpipe all share slot 0, while
    /// Gearswtich, Prefectdrive and Landing use slots 1, 2 and 3.
    /// </summary>
    public const int nEffect_Runner = 0;
    public const int nEffect_Crashed = 0 | (int)0x10000;
    public const int nEffect_Quaterpipe = 0 | (int)0x20000;
    public const int nEffect_Rollerpipe = 0 | (int)0x30000;
    public const int nEffect_Gearswtich = 0x01 | (int)0x40000;
    public const int nEffect_Prefectdrive = 0x02 | (int)0x50000;
    public const int nEffect_Landing = 0x03 | (int)0x60000;

    public enum raceState
    {
        Waiting = 0,
        Start = 1,
        Over = 2,
    };
    public GameObject m_gmKart;
    public GameObject m_gmShadow;

    [HideInInspector]
    public CharacterController m_pController;
    [HideInInspector]
    public float m_fRankIndex; //賭場順位

    /// <summary>
    /// Static, so one race state is shared by every kart. While it is Waiting, updateVelocity does
    /// nothing and crossing a waypoint does not raise m_fRankIndex.
    /// </summary>
    protected static raceState g_nRaceState = raceState.Waiting;

    protected static GameObject g_pFireParticle;
    protected static GameObject g_pFireParticle2;
    protected static GameObject g_pLandingDustyParticle;
    /// <summary>
    /// Extra push summed by ApplyImpulse and added to the movement in world space.
    /// ColliderFixedUpdate eases it toward zero on each step.
    /// </summary>
    protected Vector3 m_impulse = new Vector3();
    /// <summary>
    /// Local-space velocity, where z is forward speed. It is turned into world space with
    /// TransformDirection before the kart moves.
    /// </summary>
    protected Vector3 m_velocity = new Vector3();
    /// <summary>
    /// Road pitch in radians. updateKartShadow converts it with Rad2Deg.
    /// </summary>
    protected float m_fRoadRotX = 0.0f;

    /// <summary>
    /// Seconds spent so far without both down rays hitting the road. It is reset to zero when both
    /// rays hit again or when the transform is set directly.
    /// </summary>
    protected float m_fOnFlying = 0f;

    protected Transform changeGearEffect;

    protected Transform[] m_pWheels;
    // 粒子
    protected KartEffects.IEffect[] m_pEffects;



    virtual public bool IsOnNitro()
    {
        return false;
    }
    public bool IsFlying()
    {
        // Airborne time must go past g_fMinFlyTime, so brief gaps between ray hits do not count as
        // flying.
        return m_fOnFlying > g_fMinFlyTime;
    }
    virtual public void PlayEffect_Damaged(int nRhs, ref Vector3 worldPos)
    {

    }
    virtual public void PlayEffect_Crashed(ref Vector3 worldPos)
    {
        putEffect(KartController.nEffect_Crashed, null);
    }
    virtual public void PlayEffect_Eliminated()
    {
    }
    virtual public void PlayEffect_QuaterPipe()
    {
    }
    virtual public void PlayEffect_PrefectDrive()
    {
        // Loads the prefab from Resources, then puts the copy under the UI root object found by
        // name, with its local offset zeroed and unit scale.
        GameObject go = GameObject.Instantiate(Resources.Load("GameInProp/CarPerfectDrive")) as GameObject;
        go.transform.parent = GameObject.Find("GameInUI Root").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    virtual protected void setDefaultEffect()
    {

    }

    virtual protected void OnFlying(float fFlyTm)
    {

    }

    virtual protected void onLanding(float fFlyTm)
    {
    }

    virtual public void OnAIContactPlayer(KartController pAI, Vector3 worldPos)
    {
    }
    virtual public void onContact(Collider contactObj, ControllerColliderHit hit)
    {
    }
    virtual protected void onGearSwitched(int nGearIndex)
    {
        putEffect(KartController.nEffect_Gearswtich, null);
    }

    protected void enablePhyKart(bool bActive)
    {
        // Turning the controller off also stops its Move calls from taking effect, which is why a
        // crashed kart is moved by its visual model instead.
        m_pController.enabled = bActive;
        m_pController.detectCollisions = bActive;
    }
    public void EnableMod(bool bActive)
    {
        m_gmShadow.SetActive(bActive);
        enablePhyKart(bActive);
    }
    /// <summary>
    /// KartCrashedEffect calls this on each update for as long as it lasts. Each call lifts the
    /// visual model by 0.07 and rolls it a further 7 degrees about z, and keeps the physics
    /// controller off.
    /// </summary>
    virtual public void updateCrashed(float fDelta)
    {
        m_gmKart.transform.position += new Vector3(0, 0.07f, 0);
        m_gmKart.transform.rotation *= Quaternion.Euler(0, 0, 7.0f);
        enablePhyKart(false);
    }
    /// <summary>
    /// Moves forward speed toward fMaxSpeed in steps chosen by gear. The gear is floor(vz / max ×
    /// 5) clamped to 0..4. For example, with max 50 and vz 23 the gear is 2, so pfAccel[2] is
    /// added, and pfAccel therefore needs at least five entries.
    /// </summary>
    protected void updateVelocity(float fMaxSpeed,float fAddSpeed,float []pfAccel)
    {
        if (g_nRaceState == raceState.Waiting)
        {
            return;
        }
        // 检查氮气状态
        float fAccel;
        int nOldGearIdx;
        // When fAddSpeed is over 0.1, acceleration is a flat 0.5 and the cap is raised first, so
        // the gear is measured against the boosted maximum.
        if (fAddSpeed > 0.1f)
        {
            fAccel = 0.5f;
            fMaxSpeed += fAddSpeed;
            nOldGearIdx = Mathf.Clamp((int)((m_velocity.z / fMaxSpeed) * 5), 0, 4);
        }
        else
        {
            nOldGearIdx = Mathf.Clamp((int)((m_velocity.z / fMaxSpeed) * 5), 0, 4);
            fAccel = pfAccel[nOldGearIdx];
        }

        // Speed can end up above the cap by up to one step, because the add happens whenever speed
        // is below the cap. Speed above the cap then drops by 0.25 per call. For example, 49.8 +
        // 0.5 gives 50.3, and the next call brings it to 50.05.
        if(m_velocity.z < fMaxSpeed)
        {
            m_velocity.z += fAccel;
        }
        else if(m_velocity.z > fMaxSpeed)
        {
            m_velocity.z -= 0.25f;
        }

        // switch-shipping
        int nCurGearIdx = Mathf.Clamp((int)((m_velocity.z / fMaxSpeed) * 5), 0, 4);
        if (nOldGearIdx != nCurGearIdx)
        {
            onGearSwitched(nCurGearIdx + 1);
        }

    }

    /// <summary>
    /// nType does not affect the lookup.
    /// </summary>
    protected KartController getComponentIKartObj(GameObject pObject,int nType)
    {
        KartController pKart = pObject.GetComponent<KartController>();
        return pKart;
    }

    // 更新Shadow.
    protected void updateKartShadow(ref Quaternion addRot)
    {
        // The shadow follows the collider's rotation, tilted by the road pitch (radians turned
        // into degrees) and then by addRot. It sits 0.05 above the collider so it does not overlap
        // the road.
        m_gmShadow.transform.rotation = base.transform.rotation * Quaternion.Euler(m_fRoadRotX * Mathf.Rad2Deg, 0, 0)*addRot;
        m_gmShadow.transform.position = base.transform.position + new Vector3(0, 0.05f, 0);
    }

	/// <summary>
	/// Turns the kart about its own y axis by the angle that SteerCtrl.degreeZX gives between the
	/// current waypoint's direction, in local space, and forward. The sign comes from which side
	/// the waypoint's direction lies on, and a local x of exactly 0 leaves the rotation unchanged.
	/// </summary>
	protected void resetDirectionY()
	{
		IKartObj obj = this;
		var pTransform = obj.transform;
        RoadInfo.WPInfo pWP = getCurrentWayPt();
		var inv = pTransform.InverseTransformDirection(pWP.direction);
		var f = Vector3.forward;
		var dgr = SteerCtrl.degreeZX(ref inv,ref f);
		if(inv.x > 0)
		{
			pTransform.rotation *= Quaternion.Euler(0,dgr,0);
		}
		else if(inv.x < 0)
		{
			pTransform.rotation *= Quaternion.Euler(0,-dgr,0);
		}
	}

    /// <summary>
    /// The push falls off linearly to zero at distance 4. For example, 1 unit apart gives (4−1)/4 =
    /// 0.75, times 20 is 15 along the separating direction, and the x part is then halved.
    /// </summary>
    protected void onContact_PlayerVSAI(KartController pPlayer, KartController pAI, Vector3 worldPos)
    {
        Vector3 vdOppSide = pPlayer.transform.position - pAI.transform.position;
        float fDistIndex = vdOppSide.magnitude;
        // 4.0f = c_vdChkLen
        float fSideForce = (4.0f - fDistIndex) / 4.0f;
        // Karts farther apart than 4 still get a tiny push instead of being pulled together.
        if (fSideForce < 0)
            fSideForce = 0.001f;
        vdOppSide.Normalize();
        vdOppSide *= fSideForce * 20;
        vdOppSide.x *= 0.5f;
        // The two karts are pushed in opposite directions, and each push is scaled by that kart's
        // own speed factor.
        pPlayer.ApplyImpulse(vdOppSide * pPlayer.GetCurrentSpeedFactor());
        pAI.ApplyImpulse(-vdOppSide * pAI.GetCurrentSpeedFactor());
    }

    protected void onContact_AIVSAI(KartController pAI1, KartController pAI2, Vector3 worldPos)
    {
        Vector3 vdOppSide = pAI1.transform.position - pAI2.transform.position;
        // The push is three times the separation, limited to length 3. For example, 0.5 apart
        // gives 1.5, and 2 apart gives 6, which is cut down to 3.
        vdOppSide *= 3;
        if (vdOppSide.magnitude > 3)
        {
            vdOppSide.Normalize();
            vdOppSide *= 3.0f;
        }
        pAI1.ApplyImpulse(vdOppSide * pAI1.GetCurrentSpeedFactor());
        pAI2.ApplyImpulse(-vdOppSide * pAI2.GetCurrentSpeedFactor());
    }

    protected void onContact_Kart2Police(KartController pKart, KartController pPolice, Vector3 worldPos)
    {

        cmdData data;
        // The command carries this kart's rank value, plus the other kart and the contact point
        // packed into pAny.
        data.f1 = m_fRankIndex;
        data.pAny = new object[]{(object)pKart,worldPos};
        
        // Only when the police command returns less than 1 are the karts pushed apart. Separations
        // scaled beyond length 3 are then set to length 4.
        if (pPolice.RunCommand(objCmd.Cmd_ActivePolice, ref data) < 1)
        {
            Vector3 vdOppSide = pKart.transform.position - pPolice.transform.position;
            vdOppSide *= 3;
            if (vdOppSide.magnitude > 3)
            {
                vdOppSide.Normalize();
                vdOppSide *= 4.0f;
            }
            pKart.ApplyImpulse(vdOppSide * pKart.GetCurrentSpeedFactor());
            // When the police kart's speed factor is below 0.01, g_fPhyKartHeight is used as the
            // scale instead, so a nearly stopped police kart still gets pushed back.
            pPolice.ApplyImpulse(-vdOppSide * (pPolice.GetCurrentSpeedFactor() < 0.01f ? g_fPhyKartHeight : pPolice.GetCurrentSpeedFactor()));
        }
    }

    /// <summary>
    /// Cuts forward speed by 10% and pushes the kart away from the hit point. Because the distance
    /// is clamped to 0.025, the push is at most 0.75 times the speed factor. The obstacle's
    /// rigidbody gets pushed the opposite way, with the force divided by its mass.
    /// </summary>
    protected void onContact_DynamicObstacle(ControllerColliderHit hitObj)
    {
        Vector3 vdPos = (transform.position - hitObj.point);
        float fDist = vdPos.magnitude;
        vdPos.Normalize();
        m_velocity.z *= 0.9f;
        ApplyImpulse(vdPos * (GetCurrentSpeedFactor() * Mathf.Clamp(fDist, 0.0f, 0.025f) * 30));
        hitObj.rigidbody.AddForce(vdPos * (-50 / hitObj.rigidbody.mass),ForceMode.Impulse);
        hitObj.rigidbody.AddForceAtPosition(vdPos * (-150 / hitObj.rigidbody.mass), hitObj.point, ForceMode.Impulse);
    }

    /// <summary>
    /// Works the same way as onContact_DynamicObstacle, but takes 35% off forward speed and hits
    /// the obstacle harder.
    /// </summary>
    protected void onContact_DynamicObstacle2(ControllerColliderHit hitObj)
    {

        Vector3 vdPos = (transform.position - hitObj.point);
        float fDist = vdPos.magnitude;
        vdPos.Normalize();
        m_velocity.z *= 0.65f;
        ApplyImpulse(vdPos * (GetCurrentSpeedFactor() * Mathf.Clamp(fDist, 0.0f, 0.025f) * 30));
        hitObj.rigidbody.AddForce(vdPos * (-150 / hitObj.rigidbody.mass), ForceMode.Impulse);
        hitObj.rigidbody.AddForceAtPosition(vdPos * (-250 / hitObj.rigidbody.mass), hitObj.point, ForceMode.Impulse);
    }


    protected void onContact_ForkEnt(GameObject hitObject)
    {
        ForkEntrance pNextFork = hitObject.GetComponent<ForkEntrance>();
        // Writes the branch and the waypoint index within it, through out parameters, from the
        // fork entrance data on the road.
        RoadInfo.g_currentRoad.GetForkEntData(pNextFork, out nCurrentWPIndexInBranch, out pCurrentBranch);
    }

    /// <summary>
    /// Only raises forward and vertical speed to the trigger's minimums and never lowers them, so a
    /// fast kart keeps its speed.
    /// </summary>
    protected void onContact_QuaterPipe(GameObject hitObject)
    {
        QuaterPipeTrigger pipeTrigger = hitObject.GetComponent<QuaterPipeTrigger>();

        if (m_velocity.z < pipeTrigger.m_fMinVelocityZ)
        {
            m_velocity.z = pipeTrigger.m_fMinVelocityZ;
        }
        if (m_velocity.y < pipeTrigger.m_fMinVelocityY)
        {
            m_velocity.y = pipeTrigger.m_fMinVelocityY;
        }
    }

	/// <summary>
	/// Same yaw correction as resetDirectionY, but blended in by fLerp. A value of 1 applies the
	/// full turn and 0 leaves the rotation as it is.
	/// </summary>
	protected void onContact_Rail(float fLerp)
	{
		var pTransform = transform;
		RoadInfo.WPInfo pWP = getCurrentWayPt();
		var inv = pTransform.InverseTransformDirection(pWP.direction);
		var f = Vector3.forward;
        var dgr = SteerCtrl.degreeZX(ref inv, ref f);
        if (inv.x > 0)
		{
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, pTransform.rotation * Quaternion.Euler(0, dgr, 0),fLerp);
		}
		else if (inv.x < 0)
		{
            pTransform.rotation = Quaternion.Lerp(pTransform.rotation, pTransform.rotation * Quaternion.Euler(0, -dgr, 0), fLerp);
		}
	}

    // public
    public Vector3 GetVelocity()
    {
        return m_velocity;
    }

    public float GetCurrentSpeedFactor()
    {
        // Forward speed as a multiple of g_fBaseSpeed. Contact handlers scale their impulses by
        // this, so faster karts get pushed harder.
        return m_velocity.z / g_fBaseSpeed;
    }

    
    override public void ColliderInitialize(RoadInfo.WPInfo[] pByroad, int nWPIndex, ref Vector3 pos, ref Quaternion rotation, float []pPhyConfig)
    {
        base.ColliderInitialize(pByroad, nWPIndex, ref pos, ref rotation, pPhyConfig);

        IKartObj kart = this;

        kart.transform.position = pos;
        kart.transform.rotation = rotation;


        m_pController = GetComponent<CharacterController>();

        // The kart index times 0.001 breaks ties between karts until waypoint crossings add whole
        // numbers. For example, kart 3 starts at 0.003 and reads 5.003 after five crossings.
        m_fRankIndex = (float)m_nKartIndex * 0.001f;

        m_pWheels = KartController.getWheels(m_gmKart.transform);
        changeGearEffect = m_gmKart.gameObject.transform.FindChild("DangWei");

        // Four slots, matching the slot numbers 0 to 3 carried in the effect ids.
        m_pEffects = new KartEffects.IEffect[4];
        m_velocity = Vector3.zero;
    }

    protected void removeEffect(int nEffectId)
    {
        // The switch matches the full id, while the slot comes from its low bits.
        int nIndex = nEffectId & 0xFFFF;
        switch (nEffectId)
        {
            case nEffect_Runner:
                break;
            case nEffect_Crashed:
                break;
            case nEffect_Gearswtich:
                break;
            case nEffect_Prefectdrive:
                if (m_pEffects[nIndex] != null)
                {
                    // Passing 0 makes PrefectDrive stop keeping itself alive, so the next
                    // updateEffect finalizes it and clears the slot.
                    m_pEffects[nIndex].RunCommand(KartEffects.EffCmd.Finalize, 0, null);
                }
                break;
            case nEffect_Landing:
                if (m_pEffects[nIndex] != null)
                {
                }
                break;
        }
    }

	protected void putEffect(int nEffectId, object pArg1)
    {
        int nIndex = nEffectId & 0xFFFF;
        switch (nEffectId)
        {
            case nEffect_Runner:
                setDefaultEffect();
                break;
            // A crash replaces whatever is in slot 0 and finalizes the old effect first. That old
            // effect may be a run effect installed by setDefaultEffect.
            case nEffect_Crashed:
                if (m_pEffects[nIndex] != null)
                {
                    m_pEffects[nIndex].EffFinalize();
                }
                m_pEffects[nIndex] = new KartEffects.KartCrashedEffect(this);
                break;
            // The gear, perfect-drive and landing effects are only created when their slot is
            // empty. A repeat request while one is running does not restart its timer.
            case nEffect_Gearswtich:
                if (m_pEffects[nIndex] == null)
                {
                    KartEffects.GearSwitch gswt = new KartEffects.GearSwitch(changeGearEffect);
                    // 便于Update
                    m_pEffects[nIndex] = gswt;
                }
                break;
            case nEffect_Prefectdrive:
                if (m_pEffects[nIndex] == null)
                {
                    KartEffects.PrefectDrive gswt = new KartEffects.PrefectDrive(this);
                    // 便于Update
                    m_pEffects[nIndex] = gswt;
                }
                break;
            case nEffect_Landing:
                if (m_pEffects[nIndex] == null)
                {
                    KartEffects.KartLanding gswt = new KartEffects.KartLanding(this, pArg1 as Animator);
                    // 便于Update
                    m_pEffects[nIndex] = gswt;
                }
                break;
        }
    }

    protected KartEffects.IEffect getEffect(int nEffectId)
    {
        int nIndex = nEffectId & 0xFFFF;
        return m_pEffects[nIndex];
    }

    /// <summary>
    /// Ticks every occupied slot. An effect whose UpdateDelta returns false is finalized and its
    /// slot set to null. When slot 0 empties, setDefaultEffect runs so it can be filled again.
    /// </summary>
    protected void updateEffect(float fDelta)
    {
        for (int i = 0; i < m_pEffects.Length; ++i)
        {
            var fx = m_pEffects[i];
            if (fx == null)
                continue;
            if(!fx.UpdateDelta(fDelta, 0))
            {
                fx.EffFinalize();
                m_pEffects[i] = null;
                if (i == 0)
                {
                    setDefaultEffect();
                }
            }
        }
    }

    /// <summary>
    /// Casts two rays of length 1.75 against the road layer, down along the kart's own down axis,
    /// starting one unit up and one unit in front of and behind the centre. The result is 0 for no
    /// hit, 1 for front only, −1 for rear only and 2 for both.
    /// </summary>
    protected void rayCastDown(out RaycastHit frontHit, out RaycastHit rearHit , out int nRayHitState)
    {
        var pTransform = transform;

        Vector3 down = -pTransform.up;
        float fMaxDist = 1.75f;
        Ray frontRay = new Ray(
            pTransform.TransformPoint(0, 1.0f, 1.0f), down);
        Ray rearRay = new Ray(
            pTransform.TransformPoint(0, 1.0f, -1.0f), down);

        nRayHitState = 0;
        if (Physics.Raycast(frontRay, out frontHit, fMaxDist, g_nLayerMask_RoadOnly))
        {
            nRayHitState = 1;

        }
        if (Physics.Raycast(rearRay, out rearHit, fMaxDist, g_nLayerMask_RoadOnly))
        {
            if(nRayHitState == 1)
            {
                ++nRayHitState;
            }
            else
            {
                nRayHitState = -1;
            }
        }
    }

    override public void ColliderUpdate(float fDelta)
    {
        updateEffect(fDelta);
    }

    /// <summary>
    /// Impulses add up until ColliderFixedUpdate decays them, so several contacts in one step add
    /// together.
    /// </summary>
    public void ApplyImpulse(Vector3 impulse)
    {
        m_impulse += impulse;
    }

    override public void ColliderFixedUpdate(float fDelta)
    {
        // Update impulse speed;
        m_impulse = Vector3.Lerp(m_impulse, Vector3.zero, fDelta * g_fPhyKartHeight);

        var pTransform = transform;
        if (m_pController.isGrounded == true)
        {
            // road velocity
            Vector3 vVelocityRoad = (pTransform.TransformDirection(m_velocity) + m_impulse) * fDelta;
            m_pController.Move(vVelocityRoad);

            if (m_velocity.y < 0)
            {
                // After landing, a downward speed left over from the fall is cut by a quarter on
                // each grounded step instead of being zeroed at once.
                m_velocity.y = Mathf.Lerp(m_velocity.y, 0f, 0.25f);
            }
        }
        else
        {
            // Gravity is converted into local space before it is added, because m_velocity is
            // stored in the kart's frame.
            Vector3 vGravity = pTransform.InverseTransformDirection(0, -9.8f * fDelta, 0);
            m_velocity += vGravity;

            Vector3 vVelocityRoad = (pTransform.TransformDirection(m_velocity) + m_impulse) * fDelta;
            m_pController.Move(vVelocityRoad);
        }

        #region RayCast.
        RaycastHit frontHit, rearHit;
        int nRayHitState;
        rayCastDown(out frontHit, out rearHit, out nRayHitState);
        switch (nRayHitState)
        {
            // With only one ray hitting, the pitch eases toward −0.2 or +0.2 radians and airborne
            // time keeps adding up.
            case -1:
                m_fRoadRotX = Mathf.Lerp(m_fRoadRotX, -0.2f, 0.05f);
                m_fOnFlying += fDelta;
                break;
            case 1:
                m_fRoadRotX = Mathf.Lerp(m_fRoadRotX, 0.2f, 0.05f);
                m_fOnFlying += fDelta;
                break;
            case 0:
                m_fRoadRotX = Mathf.Lerp(m_fRoadRotX, 0.0f, 0.001f);
                m_fOnFlying += fDelta;
                break;
            case 2:
                Vector3 vdRoad = frontHit.point - rearHit.point;
                Vector3 loc = pTransform.InverseTransformDirection(vdRoad);
                if (loc.y > -0.001f && loc.y < 0.001f)
                {
                    m_fRoadRotX = Mathf.Lerp(m_fRoadRotX, 0.0f, 0.05f);
                }
                else
                {
                    // Pitch is the angle of the front-to-rear hit vector in the kart's frame. For
                    // example, local y 0.2 and z 2 give −atan(0.1), about −0.0997 radians, reached
                    // at 17.5% per step.
                    float fRadx = -Mathf.Atan(loc.y / loc.z);
                    m_fRoadRotX = Mathf.Lerp(m_fRoadRotX, fRadx, 0.175f);
                }
                // Landing is reported only after a flight longer than g_fMinFlyTime, and the timer
                // is then reset whatever the duration.
                if (m_fOnFlying > g_fMinFlyTime)
                {
                    onLanding(m_fOnFlying);

                }
                m_fOnFlying = 0;
                break;
        }

        if(IsFlying())
        {
            OnFlying(m_fOnFlying);
        }
        #endregion
    }

    /// <summary>
    /// Places the kart directly. A flight in progress is ended with onLanding, both the collider
    /// and the visual model are moved, and the pitch is set at once, with no easing, from a fresh
    /// raycast.
    /// </summary>
    override public void SetTransform(Vector3 pos,Quaternion rot)
    {
        if (m_fOnFlying > g_fMinFlyTime)
        {
            onLanding(m_fOnFlying);
            
        }
        m_fOnFlying = 0;
        transform.position = pos;
        transform.rotation = rot;

        m_gmKart.transform.position = pos;
        m_gmKart.transform.rotation = rot;

        #region RayCast.
        RaycastHit frontHit, rearHit;
        int nRayHitState;
        rayCastDown(out frontHit, out rearHit, out nRayHitState);
        switch (nRayHitState)
        {
            case -1:
                m_fRoadRotX = 0;
                break;
            case 1:
                m_fRoadRotX = 0;
                break;
            case 0:
                m_fRoadRotX = 0;
                break;
            case 2:
                Vector3 vdRoad = frontHit.point - rearHit.point;
                Vector3 loc = transform.InverseTransformDirection(vdRoad);
                if (loc.y > -0.001f && loc.y < 0.001f)
                {
                    m_fRoadRotX = 0;
                }
                else
                {
                    m_fRoadRotX = -Mathf.Atan(loc.y / loc.z);
                }
                m_fOnFlying = 0;
                break;
        }
        #endregion
        Quaternion identityRot = Quaternion.identity;
        updateKartShadow(ref identityRot);
    }

    override public void GetRealTransform(out Quaternion realQuat, out Vector3 realPos)
    {
        realQuat = transform.rotation;
        realPos = transform.position;
    }

    override public int CompareRanking(IKartObj rhs)
    {
        // rhs has to be a KartController. Karts are ordered by their rank value, lowest first.
        KartController pKart = (KartController)rhs;
        return m_fRankIndex.CompareTo(pKart.m_fRankIndex);
    }

    override public void ColliderOnWPCrossed(RoadInfo.WPInfo[] pByroad,int nWPIndex)
    {
        base.ColliderOnWPCrossed(pByroad, nWPIndex);
        if (g_nRaceState != raceState.Waiting)
            ++m_fRankIndex;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        onContact(hit.collider, hit);
    }




    virtual protected void OnTriggerEnter(Collider other)
    {
        // A trigger gives no hit data, so onContact overrides receive null here and need to handle
        // it.
        onContact(other, null);
    }

    void OnTriggerExit(Collider other)
    {
    }

    void OnTriggerStay(Collider other)
    {
    }


    public static Transform[] getWheels(Transform kart)
    {
        // One slot per entry in g_strWheelId. A wheel child that cannot be found leaves null in
        // its slot.
        Transform[] pWheels = new Transform[IKartObj.g_strWheelId.Length];
        for (int i = 0; i < IKartObj.g_strWheelId.Length; ++i)
        {
            pWheels[i] = kart.FindChild(g_strWheelId[i]);
        }
        return pWheels;
    }
}


public class KartEffects
{
    public delegate void pfnUpdateRun(float fDelta);
    public enum EffCmd
    {
        Reset = 0,      // 重置
        SetTransfrom,   // 设置Tranform
        Finalize,       // 结束并销毁特效.
    }
    public interface IEffect
    {
        void RunCommand(EffCmd nCmd, object o1, object o2);
        bool UpdateDelta(float fDelta, int nFlg);
		void EffFinalize();
    }
    public class PrefectDrive : IEffect
    {
        protected KartController m_pPlayer;
        protected float m_fMxDelta;
        protected bool m_KeepAlive;
        /// <summary>
        /// Stays active until RunCommand Finalize is called with a value of 0 or less. Until then,
        /// each time more than 10 seconds build up it plays the perfect-drive UI and starts
        /// counting again.
        /// </summary>
        public PrefectDrive(KartController pPlayer)
        {
            m_pPlayer = pPlayer;
            m_fMxDelta = 0f;
            m_KeepAlive = true;
        }
        public bool UpdateDelta(float fDelta,int nFlg)
        {
            m_fMxDelta += fDelta;
            if(m_fMxDelta > 10f)
            {
                m_pPlayer.PlayEffect_PrefectDrive();
                m_fMxDelta = 0f;
            }
            return m_KeepAlive;
        }
		public void EffFinalize()
		{
		}
        public void RunCommand(EffCmd nCmd,object o1,object o2)
        {
            if(nCmd == EffCmd.Reset)
            {
                m_fMxDelta = 0.0f;
            }
            else if(nCmd == EffCmd.Finalize)
            {
                // o1 has to be a boxed int. A positive value keeps the effect alive, and zero or
                // less lets updateEffect remove it.
                m_KeepAlive = (((int)o1>0) ? true : false);
            }
        }
    }

    public class GearSwitch : IEffect
    {
        protected Transform m_gearTransfrom;
        protected float m_fMxDelta = 0.35f;
        /// <summary>
        /// Shows the gear object at once and hides it when finalized, after about 0.35 seconds of
        /// updates.
        /// </summary>
        public GearSwitch(Transform gearTransfrom)
        {
            m_gearTransfrom = gearTransfrom;
            m_gearTransfrom.gameObject.SetActive(true);
        }
        public bool UpdateDelta(float fDelta, int nFlg)
        {
            m_fMxDelta -= fDelta;
            return m_fMxDelta > 0;
        }
        public void EffFinalize()
        {
            m_gearTransfrom.gameObject.SetActive(false);
        }
        public void RunCommand(EffCmd nCmd, object o1, object o2)
        {
        }
    }

    public class KartRunEffect : IEffect
    {
        private KartController m_pKart;
        private pfnUpdateRun m_fnUpdateRun;
       public  KartRunEffect(KartController pKart,pfnUpdateRun fnUpdateRun)
        {
            m_pKart = pKart;
            m_fnUpdateRun = fnUpdateRun;
        }
        /// <summary>
        /// Always returns true, so updateEffect never removes this effect on its own. It runs the
        /// callback on every tick.
        /// </summary>
        public bool UpdateDelta(float fDelta, int nIsOnRoad)
        {
            m_fnUpdateRun(fDelta);
            return true;
        }
        public void RunCommand(EffCmd nCmd, object o1, object o2)
        {
        }
        public void EffFinalize()
        {

        }
    }

    public class KartCrashedEffect : IEffect
    {
        protected KartController m_pController;
        protected float m_fMaxDelta = 0.65f;
        /// <summary>
        /// Turns off the shadow and the physics controller for the crash and turns them back on in
        /// EffFinalize, after about 0.65 seconds of updates.
        /// </summary>
        public KartCrashedEffect(KartController pControllor)
        {
            m_pController = pControllor;
            m_pController.EnableMod(false);
        }
        static private Quaternion kartRotation = Quaternion.Euler(0, 8.0f,2.0f);
        public bool UpdateDelta(float fDelta, int nIsOnRoad)
        {
            m_fMaxDelta -= fDelta;
            // 更新坐标
            m_pController.updateCrashed(fDelta);
            return m_fMaxDelta > 0 ;
        }
        public void RunCommand(EffCmd nCmd, object o1, object o2)
        {
        }
        public void EffFinalize()
        {
            m_pController.EnableMod(true);
        }

    }

    public class KartLanding : IEffect
    {
        protected KartController m_pPlayer;
        protected float m_fMxDelta;
        protected Animator m_pAnimator;
        /// <summary>
        /// Lasts 0.8 seconds, then clears the animator's controller when finalized. A null pAnim
        /// would fail at that point.
        /// </summary>
        public KartLanding(KartController pPlayer,Animator pAnim)
        {
            m_pPlayer = pPlayer;
            m_fMxDelta = 0.8f;
            m_pAnimator = pAnim;
        }
        public bool UpdateDelta(float fDelta, int nFlg)
        {
            m_fMxDelta -= fDelta;
            return m_fMxDelta > 0;
        }
        public void EffFinalize()
        {
            m_pAnimator.runtimeAnimatorController = null;
        }
        public void RunCommand(EffCmd nCmd, object o1, object o2)
        {
        }
    }
}
