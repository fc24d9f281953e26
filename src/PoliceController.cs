/*
 * Drives a police NPC kart through a small state machine. Inactive and Parked karts hold still, a
 * Cmd_ActivePolice command moves them to Activing, and after a delay they take the player's
 * forward speed and start chasing. ColliderInitialize picks one of three update routines from the
 * kart index, and setDefaultEffect installs it as the run effect. Only updateRun_Police2 uses the
 * Parking and Parked states: it pulls over once well ahead of the player and restarts when the
 * player gets far ahead again.
 */
using UnityEngine;

public class PoliceController : NpcController {

	public enum PoliceState	{ Inactive, Activing, Actived, Parking, Parked }

	protected float m_fDelayTick;

	protected PoliceState m_nPoliceState;

	public override void ColliderInitialize(RoadInfo.WPInfo[] pByroad, int nWPIndex, ref Vector3 pos, ref Quaternion rotation, float[] pPhyConfig) {

		m_nPoliceState = PoliceState.Inactive;
		callBaseColliderInitialize(pByroad, nWPIndex, ref pos, ref rotation, pPhyConfig);
		SetTransform(pos, rotation);
		
		m_pSteerArg = new SteerArg[1];
		m_pSteerArg[0].SetArgAI(transform, this);

		m_pSteerCtrl = new AISteerCtrl();
		
		// These are halved below, so the first becomes 0.46 and the last 0.3.
		float[] pfAcceleration = new float[] { 0.92f, 0.84f, 0.76f, 0.68f, 0.6f };
		
		for (int i = 0; i < pfAcceleration.Length; ++i) {
			pfAcceleration[i] *= 0.5f;
		}
		
		
		float fMaxSpeed;
		// Index 128 uses updateRun_Police at 1 to 1.25 times the player's car factor, and 129 uses
		// updateRun_Police3 at 0.96 to 1.12 times. Any other index uses updateRun_Police2 at
		// exactly that factor, and every result is scaled by g_fBaseSpeed.
		if (m_nKartIndex == 128) {
			m_nRunnerFnType = -1;
			fMaxSpeed = (LevelEnsure._userCarData.GetTotalMaxSpeedQuotiety()) * Random.RandomRange(1f, 1.25f);
            
		}
        else if (m_nKartIndex == 129)
        {
			m_nRunnerFnType = -3;
			fMaxSpeed = (LevelEnsure._userCarData.GetTotalMaxSpeedQuotiety()) * Random.RandomRange (0.96f, 1.12f);
        }
        else {
			m_nRunnerFnType = -2;
			fMaxSpeed = (LevelEnsure._userCarData.GetTotalMaxSpeedQuotiety()) * 1.0f;
        }
		m_fMaxSpeed = fMaxSpeed * g_fBaseSpeed;

		m_pfAcceleration = pfAcceleration;

        // This must follow the m_nRunnerFnType choice above, since it installs the routine that
        // value selects.
        setDefaultEffect();
	}

    protected void update_NoVelocity( float fDelta )
    {
        // Forward speed is zeroed, so the kart holds its place while steering and pitch are still
        // applied.
        m_velocity.z = m_velocity.z = 0;
        Quaternion rot;
        m_pSteerCtrl.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, 0, out rot);
        // m_fRoadRotX is in radians, and 57.29578 turns it into degrees for the pitch; the model
        // is also lifted 0.15 units per radian.
        m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * 57.29578f, 0, 0);
        m_gmKart.transform.position += new Vector3(0, m_fRoadRotX * 0.15f, 0);
        updateKartShadow(ref rot);
    }
    
    public void updateRun_Police(float fDelta)
    {
		switch (m_nPoliceState) {
		case PoliceState.Inactive:
			update_NoVelocity(fDelta);
			break;
		case PoliceState.Activing:
			update_NoVelocity(fDelta);
			m_fDelayTick += fDelta;
			// Once the accumulated time passes g_fPhyKartHeight, the kart takes the player's
			// current forward speed and the road is told it is active.
			if (m_fDelayTick > g_fPhyKartHeight) {
				m_nPoliceState = PoliceState.Actived;
				var pl = RoadInfo.g_currentRoad.GetPlayer() as KartController;
				Vector3 vel = pl.GetVelocity();
				m_velocity.z = vel.z * 1.0f;
				RoadInfo.g_currentRoad.OnPoliceKartActived(this);
			}
			break;
		case PoliceState.Actived:
			updateCorvette(fDelta);
			break;
		case PoliceState.Parking:
			break;
		case PoliceState.Parked:
			break;
		default:
			break;
		}
    }

    /// <summary>
    /// This has the same states as updateRun_Police, but an active kart runs updateInterceptor
    /// instead of updateCorvette.
    /// </summary>
    public void updateRun_Police3(float fDelta)
    {
        switch (m_nPoliceState)
        {
            case PoliceState.Inactive:
                update_NoVelocity(fDelta);
                break;
            case PoliceState.Activing:
                update_NoVelocity(fDelta);
                m_fDelayTick += fDelta;
                if (m_fDelayTick > g_fPhyKartHeight)
                {
                    m_nPoliceState = PoliceState.Actived;
                    var pl = RoadInfo.g_currentRoad.GetPlayer() as KartController;
                    Vector3 vel = pl.GetVelocity();
                    m_velocity.z = vel.z * 1.0f;
                    RoadInfo.g_currentRoad.OnPoliceKartActived(this);
                }
                break;
            case PoliceState.Actived:
                updateInterceptor(fDelta);
                break;
            case PoliceState.Parking:
                break;
            case PoliceState.Parked:
                break;
            default:
                break;
        }
    }

	protected void initParkingData(ref SteerArg arg, ref Vector3 velocity)
	{
		m_fDelayTick = 0;
	}
	
	protected int parkingHorizontal(ref SteerArg arg, ref Vector3 velocity)
	{
		// The counter counts calls, not seconds, and velocity eases 7.5% toward zero on each call.
		m_fDelayTick++;
		m_velocity = Vector3.Lerp(m_velocity, Vector3.zero, 0.075f);
		// update for speed = 0
		// steer to parking
		RoadInfo.WPInfo wp = arg.m_pController.getCurrentWayPt();
		// This is the waypoint direction in the kart's local space. Its x sign picks the side to
		// turn, and the heading eases 4.5% per call by (ret - 80) degrees; at x exactly 0 no turn
		// is applied.
		Vector3 vTan = arg.m_pTrnPhy.InverseTransformDirection(wp.direction);
		Vector3 vWp = Vector3.forward;
		
		float ret = SteerCtrl.degreeZX(ref vTan, ref vWp);
		
		if (vTan.x > 0) {
			arg.m_pTrnPhy.rotation = Quaternion.Lerp(arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation * Quaternion.Euler(0, (ret - 80), 0), 0.045f);
		}
		else if (vTan.x < 0) {
			arg.m_pTrnPhy.rotation = Quaternion.Lerp(arg.m_pTrnPhy.rotation, arg.m_pTrnPhy.rotation * Quaternion.Euler(0, (-ret + 80), 0), 0.045f);
		}
		Quaternion rot;
        m_pSteerCtrl.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, 0, out rot);
        m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * 57.29578f, 0, 0);
        m_gmKart.transform.position += new Vector3(0, m_fRoadRotX * 0.15f, 0);
		updateKartShadow(ref rot);
		
		// Returns -1 if airborne past g_fMinFlyTime and 1 once the count passes a threshold drawn
		// anew each call from 200 to 250; otherwise it returns 0.
		if (m_fOnFlying > g_fMinFlyTime) {
			return -1;
		}
		
		if (m_fDelayTick > Random.RandomRange(200f, 250f)) {
			return 1;
		}
		return 0; // continue
	}


    public void updateRun_Police2(float fDelta)
    {
		switch (m_nPoliceState) {
		case PoliceState.Inactive:
			update_NoVelocity(fDelta);
			// Inactive and Actived hold the counter at zero, so the Activing delay and the parking
			// count each start fresh.
			m_fDelayTick = 0;
			break;
		case PoliceState.Activing:
			update_NoVelocity(fDelta);
			m_fDelayTick += fDelta;
			if (m_fDelayTick > g_fPhyKartHeight) {
				m_nPoliceState = PoliceState.Actived;
				var pl = RoadInfo.g_currentRoad.GetPlayer() as KartController;
				Vector3 vel = pl.GetVelocity();
				// This variant starts 25% faster than the player's forward speed.
				m_velocity.z = vel.z * 1.25f;
				RoadInfo.g_currentRoad.OnPoliceKartActived(this);
			}
			break;
		case PoliceState.Actived:
			m_fDelayTick = 0;
			updateRun_3(fDelta);
			break;
		case PoliceState.Parking:
			switch (parkingHorizontal(ref m_pSteerArg[0], ref m_velocity))
			{
			case -1: // fail
				m_fDelayTick = 0;
				m_nPoliceState = PoliceState.Actived;
				break;
			case 0: // more, continue
				break;
			case 1: // success
				m_fDelayTick = 0;
				m_nPoliceState = PoliceState.Parked;
				break;

			default:
				break;
			}
			break;
		case PoliceState.Parked:
			update_NoVelocity(fDelta);
			m_fDelayTick = 0;
			// check player position
			KartController kc = (KartController)RoadInfo.g_currentRoad.GetPlayer();
			// The chase restarts only when the player's rank index is more than 6 ahead.
			float dis2 = kc.m_fRankIndex - m_fRankIndex;
			if (dis2 > 6)
			{
				m_nPoliceState = PoliceState.Activing;
			}
			break;

		default:
			break;
		}
    }
    
    
    protected void updateRun_3(float fDelta)
	{
		RoadInfo.WPInfo wp = getCurrentWayPt();
		// The cross product's length divided by the direction's length gives the distance from the
		// waypoint line. For example, dt 5 gives dst (5 - 2.5) / 2.5 = 1, and any distance within
		// 2.5 gives 0; the sign of cross.y picks the push side.
		Vector3 cross = Vector3.Cross(transform.position - wp.position, wp.direction);
		float dt = Vector3.Magnitude(cross) / wp.direction.magnitude;
		float dst = (dt - 2.5f) / 2.5f;
		if (dst < 0) { dst = 0; }
		if (cross.y > 0)
		{
		}
		else
		{
			dst = -dst;
		}
		m_velocity.x = dst * 1.2f;
		KartController kc = (KartController)RoadInfo.g_currentRoad.GetPlayer();
		float dis = kc.m_fRankIndex - m_fRankIndex;
		
		Quaternion rot = Quaternion.identity;
		// Parking starts only when the player is more than 5 rank units behind, the road tilt is
		// within ±0.25, the kart is not long airborne and it is within 3 units of the line; while
		// parking, the kart is not moved here.
		if (dis < -5 && m_fRoadRotX < 0.25f && m_fRoadRotX > -0.25f && m_fOnFlying < g_fMinFlyTime && dt < 3.0f)
		{
			if (m_nPoliceState != PoliceState.Parking) {
				m_nPoliceState = PoliceState.Parking;
				initParkingData(ref m_pSteerArg[0], ref m_velocity);
			}
		} else {
			updateVelocity(m_fMaxSpeed + npcCalcAcceleration_Fast(kc), 0, m_pfAcceleration);
			// Sideways speed scales with forward speed, so 1.2 at forward speed 15 becomes 0.6.
			m_velocity.x *= m_velocity.z / 30;
			
			m_pSteerCtrl.MovePhy(m_pSteerArg, ref m_velocity, 0, false);
			m_pSteerCtrl.UpdateMod(m_pSteerArg, ref m_velocity, m_gmKart.transform, 0, out rot);
		}
		
        m_gmKart.transform.rotation *= Quaternion.Euler(m_fRoadRotX * 57.29578f, 0, 0);
        m_gmKart.transform.position += new Vector3(0, m_fRoadRotX * 0.15f, 0);
		
		updateKartShadow(ref rot);
	}

	/// <summary>
	/// Slot 0 holds the run effect, and the old one is finalized before it is replaced. Runner
	/// types -1, -2 and -3 map to the three police routines, and anything else maps to updateRun0.
	/// </summary>
	protected override void setDefaultEffect() {
		int i = 0;
		if (m_pEffects[i] != null) {
			m_pEffects[i].EffFinalize();
		}
		switch (m_nRunnerFnType) {		
		case -1:
			m_pEffects[i] = new KartEffects.KartRunEffect(this, new KartEffects.pfnUpdateRun(this.updateRun_Police));
			break;
		case -2:
			m_pEffects[i] = new KartEffects.KartRunEffect(this, new KartEffects.pfnUpdateRun(this.updateRun_Police2));
			break;
        case -3:
            m_pEffects[i] = new KartEffects.KartRunEffect(this, new KartEffects.pfnUpdateRun(this.updateRun_Police3));
	        break;
        default:
			m_pEffects[i] = new KartEffects.KartRunEffect(this, new KartEffects.pfnUpdateRun(this.updateRun0));
			break;
		}
		
	}
	
	public override int RunCommand(objCmd cmd, ref cmdData dt)
	{
		if (cmd == objCmd.Cmd_ActivePolice)
		{
			// The payload must be an object array holding a KartController and a boxed Vector3 in
			// its first two slots, because the unboxing cast throws otherwise.
			var arr = dt.pAny as object[];
			var kartController = arr[0] as KartController;
			var anotherKartPos = (Vector3)arr[1];
			// Only Inactive and Parked karts start activating and take their rank index from
			// dt.f1, while a repeat during Activing restarts the delay.
			switch (m_nPoliceState)
			{
				case PoliceState.Inactive:
					m_fDelayTick = 0;
					m_nPoliceState = PoliceState.Activing;
					m_fRankIndex = dt.f1;
					break;
				case PoliceState.Activing:
					m_fDelayTick = 0;
					break;
				case PoliceState.Parking:
					break;
				case PoliceState.Actived:
					break;
				case PoliceState.Parked:
					m_fDelayTick = 0;
					m_nPoliceState = PoliceState.Activing;
					m_fRankIndex = dt.f1;
					break;
				default:
					break;
			}
			return 0;
		}
		return base.RunCommand (cmd, ref dt);
	}

}
