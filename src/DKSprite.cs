/*
 * A sprite component that keeps its atlas size, an alpha and a two-level scale, and runs three
 * independent tweens from Update each frame: alpha, local position and local scale. Each tween is
 * an Anim that interpolates linearly and, at its end, either reverses for ping-pong or continues
 * to the next waypoint of an optional MSWP list. m_Fading, m_Moving and m_Scaling report whether
 * each tween is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKSprite : MonoBehaviour
{
	/// <summary>
	/// A waypoint holds a target vector and the seconds taken to reach it from the previous point.
	/// </summary>
	public class MSWP
	{
		public Vector3 v;
		public float dur;
		public MSWP(Vector3 pv, float pdur)
		{
			v = pv;
			dur = pdur;
		}
	}

	class Anim
	{
		public Vector3 a, b;
		public float t, d;
		public ENUM.SAEB e;
		public bool on;
		public List<MSWP> l;
		public int i;

		public void Set(Vector3 from, Vector3 to, float dur, ENUM.SAEB end)
		{
			a = from;
			b = to;
			d = dur;
			e = end;
			t = 0f;
			on = true;
		}

		/// <summary>
		/// Starts the next waypoint from the current value with a stop ending; it returns false
		/// when there is no list or the list is used up, which ends the tween.
		/// </summary>
		public bool Next(Vector3 from)
		{
			if (l == null || i >= l.Count)
			{
				return false;
			}
			Set(from, l[i].v, l[i].dur, ENUM.SAEB.SAEB_STOP);
			i++;
			return true;
		}

		public void Run(Vector3 from, List<MSWP> list)
		{
			l = list;
			i = 0;
			on = Next(from);
		}

		/// <summary>
		/// Returns the value at the elapsed fraction, so a tween from 0 to 10 over 2 s gives 2.5
		/// after 0.5 s. On finishing it returns exactly the target and restarts t at 0, dropping
		/// any time past the end.
		/// </summary>
		public Vector3 Step(float dt)
		{
			t += dt;
			if (t < d)
			{
				return a + (b - a) * (t / d);
			}
			Vector3 r = b;
			if (e == ENUM.SAEB.SAEB_PINGPONG)
			{
				b = a;
				a = r;
				t = 0f;
			}
			else
			{
				on = Next(r);
			}
			return r;
		}
	}

	public string m_Sprite;
	public int m_Width, m_Height;
	/// <summary>
	/// The displayed scale is m_MasterScale times m_Scale per axis; tweens and SetScale change only
	/// m_Scale, so a master scale set once carries through them.
	/// </summary>
	public Vector3 m_MasterScale = new Vector3(1f, 1f, 1f), m_Scale = new Vector3(1f, 1f, 1f);
	public float m_Alpha = 1f;
	public bool m_Enabled = true;
	public DKAlbum m_Album;
	Anim m_Fade = new Anim(), m_Move = new Anim(), m_Scl = new Anim();
	List<MSWP> m_MoveList, m_ScaleList;

	public bool m_Fading
	{
		get { return m_Fade.on; }
	}

	public bool m_Moving
	{
		get { return m_Move.on; }
	}

	public bool m_Scaling
	{
		get { return m_Scl.on; }
	}

	public void SetMasterScale(Vector3 s)
	{
		m_MasterScale = s;
		SetScale(m_Scale);
	}

	public void SetScale(Vector3 s)
	{
		m_Scale = s;
		transform.localScale = new Vector3(m_MasterScale.x * s.x, m_MasterScale.y * s.y, m_MasterScale.z * s.z);
	}

	public void SetPosVec(Vector3 p)
	{
		transform.localPosition = p;
	}

	public void SetSprite(string atlasName)
	{
		int[] d = SM.GetDef(atlasName);
		m_Sprite = atlasName;
		m_Width = d[0];
		m_Height = d[1];
	}

	public void Enable()
	{
		m_Enabled = true;
	}

	public void Disable()
	{
		m_Enabled = false;
	}

	public bool IsVisible()
	{
		return m_Enabled && m_Alpha > 0f;
	}

	public Vector3 WorldSize()
	{
		Vector3 s = transform.lossyScale;
		return new Vector3(m_Width * s.x, m_Height * s.y, 0f);
	}

	public void Fade(float from, float to, float dur, ENUM.SAEB end)
	{
		m_Alpha = from;
		// Alpha rides in the x of a Vector3, so one Anim type serves all three tweens.
		m_Fade.Set(new Vector3(from, 0f), new Vector3(to, 0f), dur, end);
	}

	public void StopFade()
	{
		if (m_Fade.on)
		{
			// Stopping jumps to the fade's target instead of leaving alpha partway.
			m_Alpha = m_Fade.b.x;
			m_Fade.on = false;
		}
	}

	public void Move(Vector3 from, Vector3 to, float dur, ENUM.SAEB end)
	{
		SetPosVec(from);
		// Clearing the list makes a single move end at its target instead of going on with a
		// waypoint list from an earlier run.
		m_Move.l = null;
		m_Move.Set(from, to, dur, end);
	}

	public void Scale(Vector3 from, Vector3 to, float dur, ENUM.SAEB end)
	{
		SetScale(from);
		m_Scl.l = null;
		m_Scl.Set(from, to, dur, end);
	}

	public void MoveListSet(List<MSWP> list)
	{
		m_MoveList = list;
	}

	public void MoveListExecute()
	{
		// A waypoint run starts from wherever the sprite is now; with no list set, Next returns
		// false and nothing runs.
		m_Move.Run(transform.localPosition, m_MoveList);
	}

	public void ScaleListSet(List<MSWP> list)
	{
		m_ScaleList = list;
	}

	public void ScaleListExecute()
	{
		m_Scl.Run(m_Scale, m_ScaleList);
	}

	void Update()
	{
		// Every tween advances by the frame's delta time; a ping-pong tween keeps running until
		// another call replaces or stops it.
		float dt = Time.deltaTime;
		if (m_Fade.on)
		{
			m_Alpha = m_Fade.Step(dt).x;
		}
		if (m_Move.on)
		{
			SetPosVec(m_Move.Step(dt));
		}
		if (m_Scl.on)
		{
			SetScale(m_Scl.Step(dt));
		}
	}
}
