/*
 * Exposes play and stop of one particle system as public calls.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour
{
	public ParticleSystem particleSystem;

	public void PlayParticles ()
	{
		particleSystem.Play ();
	}

	public void StopParticles ()
	{
		particleSystem.Stop ();
	}
}
