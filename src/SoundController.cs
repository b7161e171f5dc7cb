/*
 * Plays one-shot or looping clips named by formatting formatstring with an index, each on its own
 * GameObject. Sounds stay in a list until Update sees them stop and destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public string formatstring;
	public int priority;
	public float Volume = 1f;
	private List<Sound> sounds = new List<Sound>();
	private bool paused;

	public Sound Play(int index, bool loop, float volume)
	{
		string clipname = string.Format(formatstring, index);
		GameObject go = new GameObject(clipname);
		AudioSource src = go.AddComponent<AudioSource>();
		Sound snd = go.AddComponent<Sound>();
		src.clip = Resources.Load<AudioClip>(clipname);
		src.loop = loop;
		src.volume = volume;
		src.Play();
		sounds.Add(snd);
		return snd;
	}
	public void FadeIn(int index, float dur)
	{
		string clipname = string.Format(formatstring, index);
		// Matches sounds by the GameObject name given in Play and fades them from silence up to
		// Volume.
		foreach (Sound snd in sounds)
			if (snd.name == clipname)
				snd.Fade(0f, Volume, dur, false);
	}
	public void PauseAll(bool pause)
	{
		paused = pause;
		foreach (Sound snd in sounds)
		{
			if (pause)
				snd.audio.Pause();
			else
				snd.audio.UnPause();
		}
	}
	public void SetVolumeAll(float volume)
	{
		foreach (Sound snd in sounds)
		{
			snd.fs.active = false;
			snd.audio.volume = volume;
		}
	}
	void Update()
	{
		// Cleanup is skipped while paused, so sounds held by PauseAll are not removed.
		if (paused)
			return;
		for (int k = sounds.Count - 1; k >= 0; k--)
		{
			if (!sounds[k].isPlaying())
			{
				Destroy(sounds[k].gameObject);
				sounds.RemoveAt(k);
			}
		}
	}
}
