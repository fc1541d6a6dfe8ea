/*
 * Central player for music and effects, reached through the static instance: a caller passes a
 * sound key, which picks an AudioSource and clip, and that source is then stopped, given the clip
 * and restarted.
 */
using UnityEngine;

using XInputDotNetPure; // Required in C#

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	public AudioSource musicPlayer;
	public AudioSource soundFxPlayer;
	public AudioSource gunFxPlayer;

	public AudioClip menuMusic;
	public AudioClip gameMusic;
	public AudioClip gunShot;
	public AudioClip glitch;
	public AudioClip door;

	AudioClip soundToPlay;

	AudioSource playerToUse;

	// Use this for initialization
	void Start()
	{
		// The first AudioManager to start becomes the shared instance, and later ones remove only
		// this component, not their GameObject.
		if (instance == null){
			instance = this;
		}else{
			Destroy(this);
		}
	}

	public void PlayFXSound(string name)
	{
		playerToUse = soundFxPlayer;

		// An unknown key uses the effects source with whatever clip soundToPlay last held.
		switch(name)
		{
			case "Gun":
				playerToUse = gunFxPlayer;
				soundToPlay = gunShot;
				break;
			case "GlitchSound":
				playerToUse = soundFxPlayer;
				soundToPlay = glitch;
				break;
			case "DoorSound":
				playerToUse = soundFxPlayer;
				soundToPlay = door;
				break;
			case "Menu":
				playerToUse = musicPlayer;
				soundToPlay = menuMusic;
				break;
			case "Game":
				playerToUse = musicPlayer;
				soundToPlay = gameMusic;
				break;
		}

		// Stopping first means a new request on a busy source cuts off what it was playing.
		playerToUse.Stop();
		playerToUse.clip = soundToPlay;
		playerToUse.Play();
	}
}
