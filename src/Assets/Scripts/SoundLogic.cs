/*
 * Plays the scene's sound effects through seven AudioSources set in the inspector, one per Play
 * method. Each call restarts only its own clip, so repeating one effect cuts it off, while
 * different effects play over each other.
 */
using UnityEngine;

// The sound effects of a scene, one AudioSource each
public class SoundLogic : MonoBehaviour
{
	public AudioSource thunderSource;
	public AudioSource levelFailedSource;
	public AudioSource lightningSource;
	public AudioSource blockDestructionSource;
	public AudioSource menuClickSource;
	public AudioSource splashSource;
	public AudioSource blopSource;

	public void PlayThunderSound()
	{
		thunderSource.Play();
	}

	public void PlayLevelFailedSound()
	{
		levelFailedSource.Play();
	}

	public void PlayLightningSound()
	{
		lightningSource.Play();
	}

	public void PlayBlockDestructionSound()
	{
		blockDestructionSource.Play();
	}

	public void PlayMenuClickSound()
	{
		menuClickSource.Play();
	}

	public void PlaySplashSound()
	{
		splashSource.Play();
	}

	public void PlayBlopSound()
	{
		blopSource.Play();
	}
}
