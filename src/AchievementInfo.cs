/*
 * Tracks one player's run statistics (coins, mileage, drift distance, sprint time, flight time and
 * destroyed karts) and shows the coin, sprint and drift figures on the HUD as digit sprites held
 * by GameInUI.instance. Drift and sprint each follow a begin, accumulate, end cycle. Begin zeroes
 * the per-episode value and shows its HUD object. Each accumulate call adds one step and redraws
 * the digits. End adds the episode into its total and hides the object. Each shown figure is split
 * into up to four decimal digits, and each digit picks a sprite by appending it to a shared name
 * prefix.
 */
using UnityEngine;

public class AchievementInfo {

	/// <summary>
	/// Running coin total; fractional amounts are kept here and only truncated when drawn.
	/// </summary>
	public float m_fCoinCnt;
	/// <summary>
	/// Distance covered, summed from speed times step in onRunning.
	/// </summary>
	public float m_fMileage;

	public AchievementInfo()
	{
	}

	public void beginDrift()
	{
		m_fDriftDstTmp		= 0.0f;

		updateUI_beginDrift();
	}

	public void endDrift()
	{
		// Only finished drifts reach this total, so a drift still open when the run stops is
		// missing here, though GameInUI.instance.totalDriftDistance already holds it.
		m_fDriftDstTotal	+= m_fDriftDstTmp;
		m_fDriftDstTmp		= 0.0f;

		updateUI_endDrift();
    }

	public void accumulateDrift(ref Vector3 velocity, float fDelta)
    {
		updateUI_accumulateDrift(ref velocity, fDelta);
	}

	public void beginSprint()
	{
		m_fSprintTimeTmp	= 0.0f;

		udpateUI_beginSprint();

	}

	public void endSprint()
	{
		m_fSprintTimeTotal	+= m_fSprintTimeTmp;
		m_fSprintTimeTmp	= 0.0f;

		updateUI_endSprint();
	}

	public void accumulateSprint(ref Vector3 velocity, float fDelta)
	{
		updateUI_accumulateSprint(ref velocity, fDelta);
	}

	public void onRunning(ref Vector3 velocity, float fDelta)
	{
		 // Uses the full speed in any direction, so reversing still adds mileage, unlike drift,
		 // which uses z alone; e.g. speed 20 over a 0.05 s step adds 1.
		 m_fMileage += velocity.magnitude * fDelta;
	}

	public void OnFlying(float fFlyTm, ref Vector3 velocity, float fDelta)
	{
	}

	public void onLanding(float fFlyTm) {
		// Each landing overwrites the last-flight value while the total keeps growing.
		m_fFlyTimeTmp = fFlyTm;
		m_fFlyTimeTotal += fFlyTm;
	}

	public void increaseCoin(float fDelta)
	{
		updateUI_increaseCoin(fDelta);
	}

    /// <summary>
    /// Per-episode values: zeroed by the matching begin call and added into the totals by the end
    /// call.
    /// </summary>
    protected float m_fSprintTimeTmp;
    protected float m_fDriftDstTmp;
    protected float m_fFlyTimeTmp;

    public float m_fSprintTimeTotal;
    public float m_fDriftDstTotal;
    public float m_fFlyTimeTotal;



    /// <summary>
    /// Kept as a float although it only ever grows by whole karts.
    /// </summary>
    public float m_nNpcDestroyedCnt;
	public void Initialize (KartController pPlayer) {

        // Only this method checks GameInUI.instance for null; the updaters below use it directly,
        // so the HUD must exist before any drift, sprint or coin call.
        if (GameInUI.instance != null) {
            GameInUI.instance.driftDistanceObj.SetActive(false);
            GameInUI.instance.sprintTimeObj.SetActive(false); 
        }
	}

    public void OnDestroyKart(KartController pKart)
    {
        // Only karts whose index is below 128 are counted.
        if (pKart.m_nKartIndex < 128)
        {
            m_nNpcDestroyedCnt++;
        }
    }
    
	protected void updateUI_increaseCoin(float fCnt)
	{
		m_fCoinCnt += fCnt;

		GameInUI.instance.coinNum	= (int)m_fCoinCnt;

		// The cast binds before the division, so the value is truncated first: 1234.7 becomes
		// 1234, giving q=1, r=2, s=3, t=4. q is not taken modulo 10, so 12345 gives q=12 and the
		// sprite suffix 12.
		int q = (int)m_fCoinCnt/1000;
		int r = (int)m_fCoinCnt/100%10;
		int s = (int)m_fCoinCnt/10%10;
		int t = (int)m_fCoinCnt%10;
		int max = GameInUI.instance.coinNumSprite.Length;
		
		// Coin digits are right-aligned: slot 0 holds the ones digit and slot 3 the thousands. The
		// branch is picked by the highest non-zero digit; e.g. 345 takes the r branch, shows slots
		// 0 to 2 as 5, 4, 3 and hides the last slot. Fixed slot 3 and index max-3 need the array
		// to have at least four entries.
		if (q > 0)
		{
			for(int x =0;x < max;x++){
				GameInUI.instance.coinNumSprite[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.coinNumSprite[3].spriteName = "car_youxineizi_shu"+q; 
			GameInUI.instance.coinNumSprite[2].spriteName = "car_youxineizi_shu"+r;
			GameInUI.instance.coinNumSprite[1].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.coinNumSprite[0].spriteName = "car_youxineizi_shu"+t; 
		}
		else if(r > 0)
		{
			for(int x =0;x < max-1;x++){
				GameInUI.instance.coinNumSprite[x].gameObject.SetActive(true);
				GameInUI.instance.coinNumSprite[max-1].gameObject.SetActive(false);
			}
		
			GameInUI.instance.coinNumSprite[2].spriteName = "car_youxineizi_shu"+r;
			GameInUI.instance.coinNumSprite[1].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.coinNumSprite[0].spriteName = "car_youxineizi_shu"+t; 
		}
		else if(s >0)
		{
			for(int x =0;x < max-2;x++){
				GameInUI.instance.coinNumSprite[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.coinNumSprite[max-2].gameObject.SetActive(false);
			GameInUI.instance.coinNumSprite[max-1].gameObject.SetActive(false);
			
			GameInUI.instance.coinNumSprite[1].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.coinNumSprite[0].spriteName = "car_youxineizi_shu"+t; 
		}
		else
		{
			// Reached for any value below 10, including 0, so slot 0 still shows one digit.
			for(int x =0;x < max-3;x++){
				GameInUI.instance.coinNumSprite[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.coinNumSprite[max-3].gameObject.SetActive(false);
			GameInUI.instance.coinNumSprite[max-2].gameObject.SetActive(false);
			GameInUI.instance.coinNumSprite[max-1].gameObject.SetActive(false);
			
			GameInUI.instance.coinNumSprite[0].spriteName = "car_youxineizi_shu"+t; 
		}
	}

	protected void udpateUI_beginSprint()
	{
		GameInUI.instance.sprintTimeObj.SetActive(true);
	}

	protected void updateUI_endSprint()
	{
		GameInUI.instance.sprintTimeObj.SetActive(false);
	}
    protected void updateUI_beginDrift()
    {
        GameInUI.instance.driftDistanceObj.SetActive(true);
    }
    protected void updateUI_endDrift()
    {
        GameInUI.instance.driftDistanceObj.SetActive(false);    
    }

	protected void updateUI_accumulateSprint(ref Vector3 velocity, float fDelta)
	{
        // Each call adds its time step fDelta.
        m_fSprintTimeTmp = m_fSprintTimeTmp + fDelta;

		// Sprint digits are left-aligned, unlike the coin counter: slot 0 holds the leading digit,
		// and the slot right after the last digit gets the fixed sprite with suffix 11. E.g. 57.3
		// s truncates to 57, takes the s branch, puts 5 and 7 in slots 0 and 1 and writes the
		// suffix 11 sprite to slot 2.
		int q = (int)m_fSprintTimeTmp/1000;
		int r = (int)m_fSprintTimeTmp/100%10;
		int s = (int)m_fSprintTimeTmp/10%10;
		int t = (int)m_fSprintTimeTmp%10;

		int max = GameInUI.instance.sprintTime.Length;
		
		if (q > 0)
		{
			for(int x =0;x < max;x++){
				GameInUI.instance.sprintTime[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.sprintTime[0].spriteName = "car_youxineizi_shu"+q; 
			GameInUI.instance.sprintTime[1].spriteName = "car_youxineizi_shu"+r;
			GameInUI.instance.sprintTime[2].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.sprintTime[3].spriteName = "car_youxineizi_shu"+t; 
		}
		else if(r > 0)
		{
			for(int x =0;x < max-1;x++){
                GameInUI.instance.sprintTime[x].gameObject.SetActive(true);
                GameInUI.instance.sprintTime[max - 1].gameObject.SetActive(false);
			}
		
			GameInUI.instance.sprintTime[0].spriteName = "car_youxineizi_shu"+r;
			GameInUI.instance.sprintTime[1].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.sprintTime[2].spriteName = "car_youxineizi_shu"+t;
			GameInUI.instance.sprintTime[3].spriteName = "car_youxineizi_shu11";
		}
		else if(s >0)
		{
			for(int x =0;x < max-2;x++){
				GameInUI.instance.sprintTime[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.sprintTime[max-2].gameObject.SetActive(false);
			GameInUI.instance.sprintTime[max-1].gameObject.SetActive(false);
			
			GameInUI.instance.sprintTime[0].spriteName = "car_youxineizi_shu"+s;
			GameInUI.instance.sprintTime[1].spriteName = "car_youxineizi_shu"+t;
			GameInUI.instance.sprintTime[2].spriteName = "car_youxineizi_shu11"; 
		}
		else
		{
			for(int x =0;x < max-3;x++){
				GameInUI.instance.sprintTime[x].gameObject.SetActive(true);
			}
			
			GameInUI.instance.sprintTime[max-3].gameObject.SetActive(false);
			GameInUI.instance.sprintTime[max-2].gameObject.SetActive(false);
			GameInUI.instance.sprintTime[max-1].gameObject.SetActive(false);
			
			GameInUI.instance.sprintTime[0].spriteName = "car_youxineizi_shu"+t;
			GameInUI.instance.sprintTime[1].spriteName = "car_youxineizi_shu11"; 
		}
	}

	protected void updateUI_accumulateDrift(ref Vector3 velocity, float fDelta)
    {
        // The per-call step is velocity.z times fDelta, so only forward speed counts. Reversing
        // makes the distance shrink.
        m_fDriftDstTmp += velocity.z * fDelta;
        // The HUD's running total gets the same step at once, so it already includes a drift that
        // has not ended.
        GameInUI.instance.totalDriftDistance += velocity.z * fDelta;

        // A negative drift gives negative parts: -3.5 truncates to -3, so q, r and s are 0 and t
        // is -3, which takes the last branch with suffix -3.
        int q = (int)m_fDriftDstTmp / 1000;
        int r = (int)m_fDriftDstTmp / 100 % 10;
        int s = (int)m_fDriftDstTmp / 10 % 10;
        int t = (int)m_fDriftDstTmp % 10;

        int max = GameInUI.instance.driftDistance.Length;
        
        // Called on every step while the current drift is at least 10, not only when it first
        // crosses 10.
        if (m_fDriftDstTmp>=10)
        {
            NewPlayerGuideFunc.FirstDriftNitroGuide();
        }


        // Same left-aligned layout as the sprint display, but the slot after the last digit gets
        // the sprite with suffix 10.
        if (q > 0)
        {
            for (int x = 0; x < max; x++)
            {
                GameInUI.instance.driftDistance[x].gameObject.SetActive(true);
            }

            GameInUI.instance.driftDistance[0].spriteName = "car_youxineizi_shu" + q;
            GameInUI.instance.driftDistance[1].spriteName = "car_youxineizi_shu" + r;
            GameInUI.instance.driftDistance[2].spriteName = "car_youxineizi_shu" + s;
            GameInUI.instance.driftDistance[3].spriteName = "car_youxineizi_shu" + t;
        }
        else if (r > 0)
        {
            for (int x = 0; x < max - 1; x++)
            {
                GameInUI.instance.driftDistance[x].gameObject.SetActive(true);
            }

            GameInUI.instance.driftDistance[max - 1].gameObject.SetActive(false);
            // Both this line and the one above address the same last slot.
            GameInUI.instance.driftDistance[GameInUI.instance.driftDistance.Length - 1].gameObject.SetActive(false);

            GameInUI.instance.driftDistance[0].spriteName = "car_youxineizi_shu" + r;
            GameInUI.instance.driftDistance[1].spriteName = "car_youxineizi_shu" + s;
            GameInUI.instance.driftDistance[2].spriteName = "car_youxineizi_shu" + t;
            GameInUI.instance.driftDistance[3].spriteName = "car_youxineizi_shu10";
        }
        else if (s > 0)
        {
            for (int x = 0; x < max - 2; x++)
            {
                GameInUI.instance.driftDistance[x].gameObject.SetActive(true);
            }

            GameInUI.instance.driftDistance[max - 1].gameObject.SetActive(false);
            GameInUI.instance.driftDistance[max - 2].gameObject.SetActive(false);

            GameInUI.instance.driftDistance[0].spriteName = "car_youxineizi_shu" + s;
            GameInUI.instance.driftDistance[1].spriteName = "car_youxineizi_shu" + t;
            GameInUI.instance.driftDistance[2].spriteName = "car_youxineizi_shu10";
        }
        else
        {
            // Values below 10, including 0 and negatives, land here and show a single digit in
            // slot 0.
            for (int x = 0; x < max - 3; x++)
            {
                GameInUI.instance.driftDistance[x].gameObject.SetActive(true);
            }

            GameInUI.instance.driftDistance[max - 1].gameObject.SetActive(false);
            GameInUI.instance.driftDistance[max - 2].gameObject.SetActive(false);
            GameInUI.instance.driftDistance[max - 3].gameObject.SetActive(false);
            GameInUI.instance.driftDistance[0].spriteName = "car_youxineizi_shu" + t;
            GameInUI.instance.driftDistance[1].spriteName = "car_youxineizi_shu10";
        }
    }
}
