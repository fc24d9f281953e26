/*
 * Extends the player kart with a ghost mode tied to sprinting. While a sprint runs, the kart stops
 * colliding with the racers, shows a ghost body instead of the normal one, swaps its shadow
 * material and enables a trigger box. ColliderInitialize must run first, because it finds the
 * ghost object, loads both shadow materials and creates the trigger that beginSprint and endSprint
 * later toggle.
 */
using UnityEngine;

public class GhostPlayerController : PlayerController {

	protected GameObject ghostEffect;

	protected Material ghostShardowMaterial;

	protected Material blackShardowMaterial;

    protected BoxCollider m_pBoundTrigger;

	public override	void ColliderInitialize(RoadInfo.WPInfo[] pByroad, int nWPIndex, ref Vector3 pos, ref Quaternion rotation, float[] pPhyConfig) {
		base.ColliderInitialize (pByroad, nWPIndex, ref pos, ref rotation, pPhyConfig);
		ghostEffect = m_gmKart.transform.FindChild ("CarBody/Ghost").gameObject;
		ghostShardowMaterial = Resources.Load ("Ghost/cheyin_Ghost") as Material;
		blackShardowMaterial = Resources.Load ("Ghost/cheyin") as Material; 

        // The box is added disabled, sized 1 by 1 by 2 and raised half a unit, so it only raises
        // trigger events between beginSprint and endSprint.
        m_pBoundTrigger = gameObject.AddComponent<BoxCollider>();
        m_pBoundTrigger.isTrigger = true;
        m_pBoundTrigger.size = new Vector3(1, 1, 2);
        m_pBoundTrigger.center = new Vector3(0, 0.5f, 0);
        m_pBoundTrigger.enabled = false;
    }

	protected override void beginSprint (PlayerController.NitroData pNitro, int nNewState)
	{
		base.beginSprint (pNitro, nNewState);
		// close other collider
		
		var arrRacers = RoadInfo.g_currentRoad.GetAllRacers();
		foreach (var kc in arrRacers)
		{
			KartController kart = kc as KartController;
			// Collisions between this kart and each racer's controller are switched off here;
			// endSprint switches the same pairs back on, so both loops must walk the same racer
			// list.
			Physics.IgnoreCollision(m_pController, kart.m_pController, true);			
		}
        m_pBoundTrigger.enabled = true;

		ghostEffect.SetActive (true);
		normalCar.SetActive (false);
		(m_gmShadow.transform.FindChild ("cheyin").GetComponent<MeshRenderer> ()).material = ghostShardowMaterial;
	}
	
	protected override void endSprint (int nNewState)
	{
		base.endSprint(nNewState);

		var arrRacers = RoadInfo.g_currentRoad.GetAllRacers();
		foreach (var kc in arrRacers)
		{
			KartController kart = kc as KartController;
			Physics.IgnoreCollision(m_pController, kart.m_pController, false);			
		}
        m_pBoundTrigger.enabled = false;

        normalCar.SetActive (true);
		ghostEffect.SetActive (false);
		(m_gmShadow.transform.FindChild ("cheyin").GetComponent<MeshRenderer> ()).material = blackShardowMaterial;
	}

	protected override void onSprint(ref PlayerController.NitroData pNitro)
	{
		base.onSprint(ref pNitro);
	}


    protected override void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "WMZ_Player":
                break;
            case "WMZ_AI":
                // Each AI trigger entered adds 0.2 nitro, the player tag is ignored, and any other
                // trigger goes to the normal contact handling.
                m_nitroData.IncNitro(0.2f);

                break;

            default:
                if (other.isTrigger)
                {
                    onContact(other, null);
                }
                break;
        }
    }
}
