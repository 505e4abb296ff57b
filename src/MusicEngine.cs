/*
 * On start, resumes the AudioSource from a saved "MusicTime" position once, then clears it so a
 * later start begins from zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicEngine : MonoBehaviour {

	public List<AudioClip> music;

	private AudioSource engine;

	void Start()
	{
		if (PlayerPrefs.GetFloat("MusicTime", 0.0f) > 0.0f)
		{
			GetComponent<AudioSource>().time = PlayerPrefs.GetFloat("MusicTime", 0.0f);
			
			PlayerPrefs.SetFloat("MusicTime", 0.0f);
		}
		
		GetComponent<AudioSource>().volume = 1.0f;
	}
	
	void Update()
	{

	}

	/// <summary>
	/// n indexes the music list; the new clip starts from its beginning.
	/// </summary>
	public void ChangeTrack(int n)
	{
		GetComponent<AudioSource>().clip = music[n];
		GetComponent<AudioSource>().Play();
	}
}
