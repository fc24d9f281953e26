// Stand-in for rcRtmTrail, a third-party trail-mesh effect (the kart's light trails): headless there is no mesh.
using UnityEngine;

public class rcRtmTrail : MonoBehaviour
{
	/// <summary>Collapses the trail onto its object; nothing is drawn here, so there is nothing to move.</summary>
	public void moveAllMesh ()
	{
	}
}
