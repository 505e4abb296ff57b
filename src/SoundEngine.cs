/*
 * Plays a clip from the list by index; index 2 plays at 0.15 volume and all others at full volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEngine : MonoBehaviour {

	private AudioSource source{
		get{ return GetComponent<AudioSource>(); }
	}
	
	public List<AudioClip> sounds;

	public void PlaySound(int n)
	{
		source.volume = n == 2 ? 0.15f : 1.0f;
		source.PlayOneShot(sounds[n]);
	}
}
