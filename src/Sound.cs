/*
 * Wraps an AudioSource with a linear volume fade that Update advances each frame.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	public FadeStruct fs;
	public bool destroyonfinish = true;

	public Sound()
	{
	}

	/// <summary>
	/// Sets the volume to s at once; Update then moves it toward e at dv per second, so a fade from
	/// 0 to 1 over 2 seconds adds 0.5 per second.
	/// </summary>
	public void Fade(float s, float e, float d, bool st)
	{
		fs = new FadeStruct(s, e, d, st);
		fs.active = true;
		audio.volume = s;
	}
	public void StopFade()
	{
		audio.volume = fs.end;
		if (fs.stop)
			audio.Stop();
		fs.active = false;
	}

	public bool isPlaying()
	{
		return audio.isPlaying;
	}
	public void Update()
	{
		if (fs.active)
		{
			fs.curtime += Time.deltaTime;

			// When the time is up, the volume snaps to end so per-frame steps cannot overshoot,
			// and playback halts if stop was set.
			if (fs.curtime > fs.dur)
			{
				if (this.name == "snd/m00")
				{
					audio.loop = true;
				}
				audio.volume = fs.end;
				if (fs.stop)
					audio.Stop();
				fs.active = false;
			}
			else
			{
				audio.volume += fs.dv * Time.deltaTime;
			}
		}
	}
	void OnDestroy()
	{
		// Unloads the clip's asset when this object is destroyed.
		if (audio.clip != null)
		{
			Resources.UnloadAsset(audio.clip);
			audio.clip = null;
		}
	}
	public struct FadeStruct
	{
		public float start, end, dur, curtime, dv;
		public bool stop, active;
		public FadeStruct(float s, float e, float d, bool st)
		{
			start = s; end = e;
			dur = d;
			stop = st;
			curtime = 0f;
			dv = (end - start) / dur;
			active = false;
		}
	}
}
