/*
 * Pauses the particle system on OnPauseGame and on resume plays it only if it was playing.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class ParticlePauseHandler: MonoBehaviour
{
	bool wasPlaying;
    ParticleSystem sys;
	void Awake ()
	{
        sys = GetComponent<ParticleSystem>();

	}

	void OnPauseGame ()
	{
		wasPlaying = sys.isPlaying;
		sys.Pause ();
	}

	void OnResumeGame ()
	{
		if (wasPlaying)
			sys.Play ();
	}
}
