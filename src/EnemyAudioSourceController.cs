/*
 * Serves as the scene-wide sound source for enemy hits and deaths, reached through the static
 * instance set in Awake. Each call moves this object to the given position and plays the matching
 * clip from the start.
 */
using UnityEngine;

public class EnemyAudioSourceController : MonoBehaviour
{
	private static EnemyAudioSourceController EASC = null;
	public static EnemyAudioSourceController instance { get { return EASC; } }

	[SerializeField]
	private AudioSource AS;

	[SerializeField]
	private AudioClip ImpactClip;
	[SerializeField]
	private AudioClip DeathClip;

	void Awake()
	{
		EASC = this;
	}

	public void PlayDeathImpactAt(Vector3 position)
	{
		this.transform.position = position;
		// The clip is reassigned only when it differs from the one already loaded.
		if (AS.clip != DeathClip)
			AS.clip = DeathClip;
		AS.Play ();
	}

	public void PlayImpactAt(Vector3 position)
	{
		this.transform.position = position;
		if (AS.clip != ImpactClip)
			AS.clip = ImpactClip;
		AS.Play ();
	}
}
