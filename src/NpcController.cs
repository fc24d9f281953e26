/*
 * Drives a computer-controlled kart. ColliderInitialize does the base setup first, then builds one
 * AI steering argument and an AI steer controller. It derives a top speed and an acceleration
 * table from the level's competitiveForce and per-kart corrections, and picks a run type from the
 * kart index and the level and game mode. setDefaultEffect then installs a run effect that calls
 * updateRun0, updateRun1 or updateInterceptor each frame. Each of these sets a target speed, often
 * from the rank gap to the player, then moves the physics body and aligns the display model.
 * Contacts are handled by object tag, and commands are handled in RunCommand.
 */
using UnityEngine;
using System;

public class NpcController : KartController
{
	/// <summary>
	/// A single-element array, passed whole to every MovePhy and UpdateMod call.
	/// </summary>
	protected SteerArg[] m_pSteerArg ;
	protected SteerCtrl m_pSteerCtrl ;
	protected float m_fMaxSpeed ;
	/// <summary>
	/// Acceleration table passed to updateVelocity; it is already scaled by 0.045 when stored.
	/// </summary>
	protected float[] m_pfAcceleration ;
	/// <summary>
	/// Run type: 1 selects updateRun1, 2 selects updateInterceptor, and anything else selects
	/// updateRun0.
	/// </summary>
	protected int m_nRunnerFnType ;
	/// <summary>
	/// The player's top speed. It caps updateRun1 and gates npcCalcAcceleration_Add.
	/// </summary>
	protected float m_fPlayerSpeed ;
		
	protected void callBaseColliderInitialize(RoadInfo.WPInfo[] pByroad,int nWPIndex,ref Vector3 pos,ref Quaternion rotation,float[] pPhyConfig)
	{
		base.ColliderInitialize(pByroad,nWPIndex,ref pos,ref rotation,pPhyConfig);
	}
	
	public override void ColliderInitialize(RoadInfo.WPInfo[] pByroad,int nWPIndex,ref Vector3 pos,ref Quaternion rotation,float[] pPhyConfig)
	{
		// The base setup must come before the AI state below, because later steps read members it
		// fills.
		callBaseColliderInitialize(pByroad,nWPIndex,ref pos,ref rotation,pPhyConfig);
		
		m_pSteerArg = new SteerArg[1];
		
		m_pSteerArg[0].SetArgAI(transform,this);
		
		m_pSteerCtrl = new AISteerCtrl();
		
		// Per-kart corrections are read at m_nKartIndex - 1, so the index must be at least 1 and
		// within the array. Example: competitiveForce 2000 gives (500 - 300) / 200 + 3 = 4 before
		// correction, so 0.92 becomes 3.68.
		float AIAcceFactor = ((LevelEnsure.levelData.competitiveForce * 0.25f - 300f ) / 200f + 3f ) *LevelEnsure.levelData.npcAcceCorrect[m_nKartIndex - 1];
		float[] AIAcceleration =new float[]{0.92f,0.84f,0.76f,0.68f,0.6f};
		for (int i = 0; i < AIAcceleration.Length; i++)
		{
			AIAcceleration[i] *= AIAcceFactor;
		}
		
		// Example: competitiveForce 2000 gives (1500 - 400) / 2000 = 0.55, 0.55^0.1 ≈ 0.942, and
		// 0.942 * 3.5 - 1.85 ≈ 1.45. When competitiveForce * 0.75 is below 400 the base is
		// negative, and Mathf.Pow returns NaN.
		float speedQuotiety = Mathf.Pow((LevelEnsure.levelData.competitiveForce * 0.75f - 400f )/ 2000f,0.1f) * 3.5f - 1.85f;
		speedQuotiety*=LevelEnsure.levelData.npcSpeedCorrect[m_nKartIndex -1];
		if(m_nKartIndex == 2 )
		{
			m_nRunnerFnType = 1;
		}
		else if (m_nKartIndex == 3 )
		{
			// Kart 3 becomes an interceptor with 20% probability; otherwise m_nRunnerFnType keeps
			// its current value.
			if (UnityEngine.Random.value < 0.2f) 
			{
				m_nRunnerFnType = 2;
			}
		}
		else
		{
			m_nRunnerFnType = 0;
		}
		int gameMode = LevelEnsure.levelData.GameMode;
		// Level and game mode settings can only force the run type back to 0, never raise it.
		// Early easy or normal levels (below 4) also disable the kart-3 interceptor.
		switch (LevelEnsure.levelData.LevelType) 
		{
		case LevelType.Once:
			if (LevelEnsure.gameMode == LevelEnsure.EasyMode) {
				if (LevelEnsure.CurrentLevelNum () < 4 && m_nKartIndex == 3) {
					m_nRunnerFnType = 0;
				}
				switch (gameMode) {
				case 1:
					break;

				case 2:
					break;

				case 3:
					m_nRunnerFnType = 0;
					break;
				default:
					break;
				}
			} else if (LevelEnsure.gameMode == LevelEnsure.NomalMode) {
				if (LevelEnsure.CurrentLevelNum () < 4 && m_nKartIndex == 3) {
					m_nRunnerFnType = 0;
				}
				switch (LevelEnsure.levelData.expertGameMode) {
				case 0:
					break;
				case 1:
					break;
				case 2:
					m_nRunnerFnType = 0;
					break;
				default:
					break;
				}
			}
			break;
		case LevelType.Month:
			switch (LevelEnsure.levelData.GameMode) {
			case 1:
				break;
			case 2:
				m_nRunnerFnType = 0;
				break;
			case 3:
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
		m_fPlayerSpeed = LevelEnsure._userCarData.GetTotalMaxSpeedQuotiety() * g_fBaseSpeed;
		m_fMaxSpeed = speedQuotiety * g_fBaseSpeed;
		m_pfAcceleration = AIAcceleration;
		// m_pfAcceleration is the same array as AIAcceleration, so this scales it in place.
		// Example: 3.68 * 0.045 ≈ 0.166.
		for (int i = 0; i < m_pfAcceleration.Length; i++)
		{
			m_pfAcceleration[i] *= 0.045f;
		}
		
		// This must run after m_nRunnerFnType is final, because it picks the callback from it.
		setDefaultEffect();
	}

	/// <summary>
	/// 按玩家速度增加
	/// </summary>
	/// <param name="pPlayer"></param>
	protected float npcCalcAcceleration_Add(KartController pPlayer)
	{
		// Catch-up only applies when the player's top speed exceeds this kart's. Example: player
		// speed 100 and rank gap 16 give 100 * 16 / 64 = 25.
		if (m_fPlayerSpeed > m_fMaxSpeed)
		{
			float add;
			float dt = pPlayer.m_fRankIndex - m_fRankIndex;

			//玩家排名靠后时，差值不可为负数
			if (dt > 0)
			{
				add = m_fPlayerSpeed * (dt / 64); //~（dt < 0, add = 0;）
			}
			else
			{
				add = 0;
			}

			return add;
		}
		return 0;
	}

	/// <summary>
	/// 提高速度（比玩家快）
	/// </summary>
	/// <param name="pPlayer"></param>
	protected float npcCalcAcceleration_Fast(KartController pPlayer)
	{
		float add;
		float dt = pPlayer.m_fRankIndex - m_fRankIndex;
		
		// A positive gap has no upper bound. A non-positive gap is clamped at -1 after dividing by
		// 128, so the reduction never exceeds 0.9 * m_fMaxSpeed. Example: max 50 and gap 32 give
		// 43.75; gap -256 gives -45.
		if (dt > 0)
		{
			add = m_fMaxSpeed * 3.5f * (dt / 128);
		}
		else
		{
			float dtrate = dt / 128;
			if( dtrate< -1) {dtrate = -1;}
			add = m_fMaxSpeed * 0.9f* (dtrate);
		}

		return add;
	}

	protected override void setDefaultEffect()
	{
		// Only effect slot 0 is replaced, and its previous effect is finalized first.
		int i = 0;
		if (m_pEffects[i] != null)
		{
			m_pEffects[i].EffFinalize();
		}
		switch(m_nRunnerFnType)
		{
		case 0 :
			m_pEffects[i] = new KartEffects.KartRunEffect(this, updateRun0);
			break;
			
		case 1 :
			m_pEffects[i] = new KartEffects.KartRunEffect(this, updateRun1);
			break;
			
		case 2 :
			m_pEffects[i] = new KartEffects.KartRunEffect(this, updateInterceptor);
			break;
		default :
			m_pEffects[i] = new KartEffects.KartRunEffect(this, updateRun0);
			break;
		
		}
		
	}
	
	public void updateRun0(float fDelta)
	{
		RoadInfo.WPInfo wp = getCurrentWayPt();
		// The cross product's magnitude over the direction's length is the distance from the
		// waypoint line, and the sign of its y component tells the side.
		Vector3 cross = Vector3.Cross(transform.position - wp.position, wp.direction);
		float dt = cross.magnitude / wp.direction.magnitude;
		// Within 2.5 units no correction is applied. At 5 units fLeft is 1, so m_velocity.x
		// becomes ±0.5.
		float fLeft = (dt - 2.5f) / 2.5f;
		if (fLeft < 0f)
		{
			fLeft = 0f;
		}
		if (cross.y > 0 )
		{
		}
		else
		{
			fLeft = -fLeft;
		}

		m_velocity.x = fLeft * 0.5f;

		updateVelocity(m_fMaxSpeed, 0, m_pfAcceleration);
		// The lateral push scales with forward speed: at z = 30 it is unchanged, and at z = 15 it
		// is halved.
		m_velocity.x *= m_velocity.z / 30f;
		m_pSteerCtrl.MovePhy( m_pSteerArg, ref m_velocity,0, false);

		Quaternion rot;
		m_pSteerCtrl.UpdateMod(m_pSteerArg,ref m_velocity, m_gmKart.transform, 0f, out rot);
		// The display model is pitched by the road angle m_fRoadRotX (converted from radians) and
		// lifted 0.15 per radian.
		m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX*Mathf.Rad2Deg,0,0);
		m_gmKart.transform.position += new Vector3(0,m_fRoadRotX * 0.15f , 0);
		updateKartShadow(ref rot);
	}

	public void updateRun1(float fDelta)
	{
		RoadInfo.WPInfo wp = getCurrentWayPt();
		Vector3 cross = Vector3.Cross(transform.position - wp.position, wp.direction);
		float dt = cross.magnitude / wp.direction.magnitude;
		float fLeft = (dt - 2.5f) / 2.5f;
		if (fLeft < 0f)
		{
			fLeft = 0f;
		}
		if (cross.y > 0 )
		{
		}
		else
		{
			fLeft = -fLeft;
		}

		m_velocity.x = fLeft * 0.5f;

		KartController player = (KartController)RoadInfo.g_currentRoad.GetPlayer();
		// Target speed is top speed plus catch-up, capped at twice the player's top speed.
		float acc = m_fMaxSpeed + npcCalcAcceleration_Add(player);
		if (acc > m_fPlayerSpeed * 2)
		{
			acc = m_fPlayerSpeed * 2;
		}
		updateVelocity(acc, 0, m_pfAcceleration);
		m_velocity.x *= m_velocity.z / 30f;
		
		m_pSteerCtrl.MovePhy(m_pSteerArg, ref m_velocity, 0, false);

		Quaternion rot;
		m_pSteerCtrl.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, 0f, out rot);
		m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX*Mathf.Rad2Deg,0,0);
		m_gmKart.transform.position += new Vector3(0, m_fRoadRotX * 0.15f,0);
		updateKartShadow(ref rot);
	}

	/// <summary>
	/// 狩猎玩家
	/// </summary>
	/// <param name="pPlayer">P player.</param>
	/// <param name="vP2N">Vector P2N.</param>
	/// <param name="fP2NDst">Float p2ndst.</param>
	protected void huntPlayer(KartController pPlayer, Vector3 vP2N, float fP2NDst)
	{
		// The side force shrinks linearly as distance nears 6, and turns negative beyond 6. The
		// random factor ranges from 0 to 3.5.
		float fSideForce = m_fMaxSpeed * UnityEngine.Random.Range(0f, 3.5f) * (6 - fP2NDst) / 6f;
		updateVelocity(m_fMaxSpeed, fSideForce, m_pfAcceleration);
		Transform trPhy = transform;
		Transform trShow = m_gmKart.transform;
		Vector3 p2n = pPlayer.transform.TransformPoint(0, 0, 2) - trPhy.position; 
		Quaternion qLookRot = Quaternion.LookRotation(p2n);
		// Each call turns the physics body 7.5% toward a point 2 units ahead of the player. The
		// display model then copies the result.
		Quaternion qLerp = Quaternion.Lerp(trPhy.rotation, qLookRot, 0.075f); 
		trPhy.rotation = qLerp;
		trShow.rotation = trPhy.rotation;
		trShow.position = trPhy.position + SteerCtrl.g_vPhy2ModAddPos;
	}

	protected Vector3 getInterceptorTarget(KartController pPlayer, out bool bOK)
	{
		Transform trP = pPlayer.transform;
		Transform trN = transform;
		Vector3 target;
		// Look-ahead depth: speed factor 1.0 gives floor(2.25) = 2 waypoints, and the value is
		// clamped to 1 to 4.
		int nWP = (int)(1.25f + pPlayer.GetCurrentSpeedFactor());
		nWP = Mathf.Clamp(nWP, 1, 4);
		RoadInfo.WPInfo wpMove = getForwardWayPt(nWP);
		// No waypoint that far ahead means there is no target, and callers fall back to
		// runByDirection.
		if (wpMove == null)
		{
			bOK = false;
			return Vector3.zero;
		}
		
		RoadInfo.WPInfo wpP = pPlayer.getCurrentWayPt();
		Vector3 crossP2N = trP.position - wpP.position;
		Vector3 cross = Vector3.Cross(crossP2N, wpP.direction);
		float dt = cross.magnitude / wpP.direction.magnitude;
		// The target sits at the player's lateral offset, on the player's side, beside the
		// waypoint ahead. Within ±0.01 it uses the waypoint centre.
		if (cross.y > 0.01f)
		{
			target = Vector3.Cross(wpMove.direction, Vector3.up).normalized * dt + wpMove.position;
		}
		else if (cross.y < -0.01f)
		{
			target = Vector3.Cross(wpMove.direction, Vector3.down).normalized * dt + wpMove.position;
		}
		else
		{
			target = wpMove.position;
		}
		
		bOK = true;
		return target;
	}

	protected void runByDirection(KartController pPlayer, float fDelta)
	{
		// Target speed comes from npcCalcAcceleration_Fast, so it can fall to 0.1 * m_fMaxSpeed
		// when the gap is strongly negative.
		updateVelocity(m_fMaxSpeed + npcCalcAcceleration_Fast(pPlayer), 0, m_pfAcceleration);
		m_velocity.x *= m_velocity.z / 30f;
		m_pSteerCtrl.MovePhy( m_pSteerArg, ref m_velocity,0, false);
		
		Quaternion rot;
		m_pSteerCtrl.UpdateMod(m_pSteerArg,ref m_velocity, m_gmKart.transform, 0f, out rot);
		m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * Mathf.Rad2Deg,0,0);
		m_gmKart.transform.position += new Vector3(0,m_fRoadRotX * 0.15f , 0);
		updateKartShadow(ref rot);
	}

	protected void runByTarget(ref SteerArg arg, KartController pPlayer, ref Vector3 vTarget, float fDelta)
	{
		updateVelocity(m_fMaxSpeed + npcCalcAcceleration_Fast(pPlayer), 0, m_pfAcceleration);

		RoadInfo.WPInfo wp = arg.m_pController.getCurrentWayPt();
		// The target is converted to the physics body's local space. The sign of its x component
		// chooses the turn direction, and x = 0 means no turn.
		Vector3 target2n = arg.m_pTrnPhy.InverseTransformDirection(vTarget - transform.position);
		Vector3 right = Vector3.forward;
		float deg = SteerCtrl.degreeZX(ref target2n, ref right);
		
		if (target2n.x > 0)
		{
			// Each call covers 7.5% of the way to the full correction angle.
			arg.m_pTrnPhy.rotation = Quaternion.Lerp(arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation * Quaternion.Euler(0,deg,0), 0.075f);
		}
		else if (target2n.x < 0)
		{
			arg.m_pTrnPhy.rotation = Quaternion.Lerp(arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation * Quaternion.Euler(0,-deg,0), 0.075f);
		}
		
		Quaternion rot;
		m_pSteerCtrl.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, 0f, out rot);
		m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * Mathf.Rad2Deg,0,0);
		m_gmKart.transform.position += new Vector3(0,m_fRoadRotX * 0.15f , 0);
		updateKartShadow(ref rot);
	}

	public void updateInterceptor(float fDelta)
	{
		KartController player = (KartController)RoadInfo.g_currentRoad.GetPlayer();
		float dr = player.m_fRankIndex - m_fRankIndex;
		// Only within 12 rank units either way does the kart aim at the player's line; otherwise
		// it runs at the rank-scaled speed.
		if (dr > -12 && dr < 12)
		{
			bool bOK;
			Vector3 target = getInterceptorTarget(player, out bOK);
			if (bOK)
			{
				runByTarget(ref m_pSteerArg[0], player, ref target, fDelta);
			}
			else
			{
				runByDirection(player, fDelta);
			}
		}
		else
		{
			runByDirection(player, fDelta);
		}
	}

	public void updateCorvette(float fDelta)
	{
		RoadInfo.WPInfo wp = getCurrentWayPt();
		Vector3 cross = Vector3.Cross(transform.position - wp.position, wp.direction);
		float dt = cross.magnitude / wp.direction.magnitude;
		float fLeft = (dt - 2.5f) / 2.5f;
		if (fLeft < 0f)
		{
			fLeft = 0f;
		}
		if (cross.y > 0 )
		{
		}
		else
		{
			fLeft = -fLeft;
		}

		m_velocity.x = fLeft * 0.5f;

		KartController player = (KartController)RoadInfo.g_currentRoad.GetPlayer();
		float dr = player.m_fRankIndex - m_fRankIndex;
		// Every band except -4 < dr < -2.5 and 2.5 < dr < 4 uses runByDirection. In those two
		// bands the kart aims at the interceptor target or at the player's position.
		if (dr < -16)
		{
			runByDirection(player, fDelta);
		}
		else if (dr < -4)
		{
			runByDirection(player, fDelta);
		}
		else if ( dr < 4)
		{
			//非常接近时，配合玩家的动作
			Transform trP = player.transform;
			Transform trN = transform;

			if (dr < -2.5f)
			{
				bool bOK;
				Vector3 target = getInterceptorTarget(player, out bOK); 
				if (bOK)
				{
					runByTarget(ref m_pSteerArg[0], player, ref target, fDelta);
				}
				else
				{
					runByDirection(player, fDelta);
				}
			}
			else if (dr > 2.5f)
			{
				Vector3 target = trP.position; 
				runByTarget(ref m_pSteerArg[0], player, ref target, fDelta);
			}
			else
			{
				runByDirection(player, fDelta);
			}
		}
		else if ( dr < 16)
		{
			runByDirection(player, fDelta);
		}
		else
		{
			runByDirection(player, fDelta);
		}
	}
	
	public override void ColliderUpdate(float fDelta)
	{
		base.ColliderUpdate(fDelta);
		
		// Wheels spin from forward speed only, after the base update.
		updateWheel(m_pWheels,0,m_velocity.z,transform);
	}

	protected void updateWheel(Transform[] wheels,float fLR,float fSpeed,Transform chassisTrn)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			// Rotation is per call and not scaled by frame time, and fLR and chassisTrn are not
			// used.
			wheels[i].Rotate(g_fPhyKartHeight * fSpeed,0,0);
		}
	}
	
	public override void PlayEffect_Crashed(ref Vector3 worldPos)
	{
		putEffect(nEffect_Crashed, null);
	}
	
	public override void onContact(Collider contactObj, ControllerColliderHit hitObj)
	{
		Transform tr = transform;
		GameObject go = contactObj.gameObject;
		switch (go.tag)
		{
		case "WMZ_ForkEnt":
			onContact_ForkEnt(go);
			break;

		case "WMZ_Rail":
			// After the rail response, slow karts get 10% more speed, but anything above 1.25 ×
			// top speed drops to top speed. Example: max 20 and z 30 give 33, which is above 25,
			// so z becomes 20.
			onContact_Rail(0.5f);
			if (m_velocity.z < 35)
			{
				m_velocity.z *= 1.1f;
				if (m_velocity.z > m_fMaxSpeed * 1.25f)
				{
					m_velocity.z = m_fMaxSpeed;
				}
			}
			break;
			
		case "WMZ_Road":
			break;
			
		case "WMZ_QuaterPipe":
			onContact_QuaterPipe(go);
			break;

		case "WMZ_AI":
		{
			Vector3 contactPoint = hitObj.point;
			// The second argument to getComponentIKartObj differs per tag: 1 here, 0 for the
			// player, 2 for police.
			KartController kartB = getComponentIKartObj(go, 1);
			onContact_AIVSAI(this,kartB,contactPoint);
			break;
		}
			
		case "WMZ_Player":
		{
			// The player branch does nothing when no hit data is supplied. Unlisted tags are
			// ignored.
			if (hitObj != null)
			{
				Vector3 contactPoint = hitObj.point;
				KartController kart = getComponentIKartObj(go, 0);
				kart.OnAIContactPlayer(this, contactPoint);
			}
			break;
		}
		case "WMZ_DynamicObstacle":
			onContact_DynamicObstacle(hitObj);
			break;
		case "WMZ_DynamicObstacle2":
			onContact_DynamicObstacle2(hitObj);
			break;
		case "WMZ_Police":
		{
			//交通警察
			Vector3 contactPoint = hitObj.point;
			KartController kart = getComponentIKartObj(go, 2);
			onContact_Kart2Police(this,kart,contactPoint);
			break;
		}
			
		}
	}

	public override int RunCommand(objCmd cmd, ref cmdData dt)
	{
		
		switch (cmd)
		{
		case objCmd.Cmd_ContactAdjSpeed:
			// Speed is multiplied by the command's factor f1 and capped at 155.
			m_velocity.z *= dt.f1;
			if (m_velocity.z > 155f)
			{
				m_velocity.z = 155f;
			}
			break;

		case objCmd.Cmd_UpdateAudioCfg:
			break;
		case objCmd.Cmd_OnEnable:
			break;
		case objCmd.Cmd_OnRaceOver:
		{
			break;
		}
					
		default:
			base.RunCommand(cmd, ref dt);
			break;
		}
		// The return value is 1 for every command, including those forwarded to the base, whose
		// result is discarded.
		return 1;
	}
	
}
