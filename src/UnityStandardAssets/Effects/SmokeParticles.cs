using UnityEngine;

namespace UnityStandardAssets.Effects
{
	/// <summary>
	/// Needs an AudioSource and at least one clip; integer Random.Range excludes Length, so the
	/// picked index stays in range.
	/// </summary>
	public class SmokeParticles : MonoBehaviour
	{
		public AudioClip[] extinguishSounds;      // An array of sounds that are played when the smoke thats created from then forest fires is extinguished

		// Use this for initialization
		void Start()
		{
			// Access the Audio Source component and set the clip correctly with a random sound from the array of sounds then play
			GetComponent<AudioSource>().clip = extinguishSounds[Random.Range (0, extinguishSounds.Length)];
			GetComponent<AudioSource>().Play();
		}
	}
}
