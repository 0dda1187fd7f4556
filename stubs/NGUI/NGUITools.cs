// Stand-in for Tasharen NGUI's NGUITools (not NGUI's code): PlaySound records the clip instead of playing it; soundVolume is kept in PlayerPrefs ("Sound") as NGUI keeps it.
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static class NGUITools
{
	static float volume = 1f;
	static bool loaded;

	// Clips that PlaySound would have made audible, in order; cleared by Engine.Reset.
	public static readonly List<AudioClip> PlayedSounds = new List<AudioClip>();

	static NGUITools() { Engine.Resetting += () => { PlayedSounds.Clear(); loaded = false; }; }

	public static float soundVolume
	{
		get
		{
			if (!loaded) { loaded = true; volume = PlayerPrefs.GetFloat("Sound", 1f); }
			return volume;
		}
		set
		{
			if (soundVolume == value) return;
			volume = value;
			PlayerPrefs.SetFloat("Sound", value);
		}
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip != null && volume * soundVolume > 0.01f) PlayedSounds.Add(clip);
		return null;
	}
}
