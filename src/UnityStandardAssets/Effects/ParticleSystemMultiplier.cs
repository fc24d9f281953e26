using UnityEngine;

namespace UnityStandardAssets.Effects
{
	public class ParticleSystemMultiplier : MonoBehaviour
	{
		// a simple script to scale the size, speed and lifetime of a particle system

		public float multiplier = 1.0f;
	
	
		void Start()
		{
			ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem system in systems)
			{
			    system.startSize *= multiplier;
			    system.startSpeed *= multiplier;
			    // Lerp halfway toward 1 damps the change: a multiplier of 3 scales lifetime by 2,
			    // and 0.5 scales it by 0.75.
			    system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f); // make the lifetime less videly affected
				system.Clear();
				system.Play();
			}
		}
	}
}
