// Stand-in for EZ GUI's animations (EZAnimation, AnimatePosition, AnimateScale, AnimateRotation,
// PunchScale, FadeSprite and the EZAnimator that runs them): each runs over its delay and duration
// in scaled time, calls onStart when it starts and onDone when it ends; a negative duration loops
// (back and forth with pingPong) until Stop().
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	/// <summary>
	/// This stub has only these two modes; EZ GUI also has By, which moves relative to the current
	/// value, and the overloads here that take no start value ignore their mode and always run To.
	/// </summary>
	public enum ANIM_MODE { To, FromTo }

	public enum ANIM_TYPE { Translate, Scale, FadeSprite }

	public delegate float Interpolator(float time, float start, float delta, float duration);

	public delegate void CompletionDelegate(EZAnimation anim);

	public bool pingPong;

	protected ANIM_MODE mode;
	protected Interpolator interpolator;
	protected float duration;
	float delay;
	float elapsed;
	bool started;
	bool forward = true;
	CompletionDelegate onStart;
	CompletionDelegate onDone;

	/// <summary>
	/// The object being animated; the animation ends quietly when it is destroyed.
	/// </summary>
	protected abstract UnityEngine.Object Subject { get; }

	/// <summary>
	/// Takes the current value as the start ("To" mode).
	/// </summary>
	protected abstract void CaptureStart();

	/// <summary>
	/// Applies the value at elapsed time t of the duration.
	/// </summary>
	protected abstract void Apply(float t, float dur);

	protected void Run(ANIM_MODE mode, Interpolator interp, float dur, float delay, CompletionDelegate onStart, CompletionDelegate onDone)
	{
		this.mode = mode;
		interpolator = interp;
		duration = dur;
		this.delay = delay;
		this.onStart = onStart;
		this.onDone = onDone;
		EZAnimator.Add(this);
		if (delay <= 0f) Begin();
	}

	void Begin()
	{
		started = true;
		if (mode == ANIM_MODE.To) CaptureStart();
		if (onStart != null) onStart(this);
		Apply(0f, Mathf.Abs(duration));
	}

	/// <summary>
	/// Advances by dt seconds; false once the animation is over.
	/// </summary>
	internal bool Step(float dt)
	{
		if (Subject == null) return false;
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return true;
			dt = -delay;
			Begin();
		}
		float dur = Mathf.Abs(duration);
		elapsed += dt;
		if (duration < 0f)
		{
			while (elapsed >= dur && dur > 0f)
			{
				elapsed -= dur;
				if (pingPong) forward = !forward;
			}
			Apply(forward ? elapsed : dur - elapsed, dur);
			return true;
		}
		if (elapsed < dur)
		{
			Apply(elapsed, dur);
			return true;
		}
		Apply(dur, dur);
		if (onDone != null) onDone(this);
		return false;
	}

	public void Stop()
	{
		EZAnimator.Remove(this);
	}

	protected Vector3 Lerp(Vector3 a, Vector3 b, float t, float dur)
	{
		return new Vector3(interpolator(t, a.x, b.x - a.x, dur), interpolator(t, a.y, b.y - a.y, dur), interpolator(t, a.z, b.z - a.z, dur));
	}

	// Easing equations: value at time t of a change by delta from start over duration d.
	public static float linear(float t, float start, float delta, float d)
	{
		return d <= 0f ? start + delta : delta * t / d + start;
	}

	public static float expOut(float t, float start, float delta, float d)
	{
		return t >= d ? start + delta : delta * (1f - Mathf.Pow(2f, -10f * t / d)) + start;
	}

	public static float circIn(float t, float start, float delta, float d)
	{
		t = Mathf.Clamp01(t / d);
		return -delta * (Mathf.Sqrt(1f - t * t) - 1f) + start;
	}

	public static float circOut(float t, float start, float delta, float d)
	{
		t = Mathf.Clamp01(t / d) - 1f;
		return delta * Mathf.Sqrt(1f - t * t) + start;
	}

	public static float elasticOut(float t, float start, float delta, float d)
	{
		if (t <= 0f) return start;
		if (t >= d) return start + delta;
		float p = d * 0.3f;
		float s = p / 4f;
		return delta * Mathf.Pow(2f, -10f * t / d) * Mathf.Sin((t - s) * 2f * Mathf.PI / p) + delta + start;
	}

	public static float elasticInOut(float t, float start, float delta, float d)
	{
		if (t <= 0f) return start;
		if (t >= d) return start + delta;
		float p = d * 0.45f;
		float s = p / 4f;
		t = t / (d / 2f) - 1f;
		if (t < 0f)
			return -0.5f * delta * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t * d - s) * 2f * Mathf.PI / p) + start;
		return 0.5f * delta * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * 2f * Mathf.PI / p) + delta + start;
	}

	public static float spring(float t, float start, float delta, float d)
	{
		float p = Mathf.Clamp01(t / d);
		p = (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
		return start + delta * p;
	}
}

public class AnimatePosition : EZAnimation
{
	GameObject go;
	Vector3 from, to;

	protected override UnityEngine.Object Subject { get { return go; } }
	protected override void CaptureStart() { from = go.transform.localPosition; }
	protected override void Apply(float t, float dur) { go.transform.localPosition = Lerp(from, to, t, dur); }

	public static AnimatePosition Do(GameObject go, ANIM_MODE mode, Vector3 from, Vector3 to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.go = go;
		a.from = from;
		a.to = to;
		if (mode == ANIM_MODE.FromTo) go.transform.localPosition = from;
		a.Run(mode, interp, dur, delay, onStart, onDone);
		return a;
	}

	public static AnimatePosition Do(GameObject go, ANIM_MODE mode, Vector3 to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		return Do(go, ANIM_MODE.To, go.transform.localPosition, to, interp, dur, delay, onStart, onDone);
	}
}

public class AnimateScale : EZAnimation
{
	GameObject go;
	Vector3 from, to;

	protected override UnityEngine.Object Subject { get { return go; } }
	protected override void CaptureStart() { from = go.transform.localScale; }
	protected override void Apply(float t, float dur) { go.transform.localScale = Lerp(from, to, t, dur); }

	public static AnimateScale Do(GameObject go, ANIM_MODE mode, Vector3 from, Vector3 to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		AnimateScale a = new AnimateScale();
		a.go = go;
		a.from = from;
		a.to = to;
		if (mode == ANIM_MODE.FromTo) go.transform.localScale = from;
		a.Run(mode, interp, dur, delay, onStart, onDone);
		return a;
	}

	public static AnimateScale Do(GameObject go, ANIM_MODE mode, Vector3 to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		return Do(go, ANIM_MODE.To, go.transform.localScale, to, interp, dur, delay, onStart, onDone);
	}
}

public class AnimateRotation : EZAnimation
{
	GameObject go;
	Vector3 from, to;

	protected override UnityEngine.Object Subject { get { return go; } }

	// Reads the local rotation as Euler angles in Unity's order (z, then x, then y).
	protected override void CaptureStart()
	{
		Quaternion q = go.transform.localRotation;
		double sx = Math.Max(-1.0, Math.Min(1.0, 2.0 * (q.w * q.x - q.y * q.z)));
		from = new Vector3((float)(Math.Asin(sx) * 180.0 / Math.PI),
			(float)(Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y)) * 180.0 / Math.PI),
			(float)(Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z)) * 180.0 / Math.PI));
	}

	protected override void Apply(float t, float dur)
	{
		Vector3 e = Lerp(from, to, t, dur);
		go.transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
	}

	public static AnimateRotation Do(GameObject go, ANIM_MODE mode, Vector3 to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		AnimateRotation a = new AnimateRotation();
		a.go = go;
		a.to = to;
		a.Run(ANIM_MODE.To, interp, dur, delay, onStart, onDone);
		return a;
	}
}

public class PunchScale : EZAnimation
{
	GameObject go;
	Vector3 rest, magnitude;

	protected override UnityEngine.Object Subject { get { return go; } }
	protected override void CaptureStart() { }

	// Swells by the magnitude and settles back to the resting scale.
	protected override void Apply(float t, float dur)
	{
		float p = dur > 0f ? Mathf.Clamp01(t / dur) : 1f;
		go.transform.localScale = rest + magnitude * (Mathf.Sin(p * Mathf.PI * 2f) * (1f - p));
	}

	public static PunchScale Do(GameObject go, Vector3 magnitude, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		PunchScale a = new PunchScale();
		a.go = go;
		a.rest = go.transform.localScale;
		a.magnitude = magnitude;
		a.Run(ANIM_MODE.FromTo, linear, dur, delay, onStart, onDone);
		return a;
	}
}

public class FadeSprite : EZAnimation
{
	SpriteRoot sprite;
	Color from, to;

	protected override UnityEngine.Object Subject { get { return sprite; } }
	protected override void CaptureStart() { from = sprite.Color; }

	protected override void Apply(float t, float dur)
	{
		sprite.SetColor(new Color(interpolator(t, from.r, to.r - from.r, dur), interpolator(t, from.g, to.g - from.g, dur),
			interpolator(t, from.b, to.b - from.b, dur), interpolator(t, from.a, to.a - from.a, dur)));
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color from, Color to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		FadeSprite a = new FadeSprite();
		a.sprite = sprite;
		a.from = from;
		a.to = to;
		if (mode == ANIM_MODE.FromTo) sprite.SetColor(from);
		a.Run(mode, interp, dur, delay, onStart, onDone);
		return a;
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color to, Interpolator interp, float dur, float delay = 0f, CompletionDelegate onStart = null, CompletionDelegate onDone = null)
	{
		return Do(sprite, ANIM_MODE.To, sprite.Color, to, interp, dur, delay, onStart, onDone);
	}
}

/// <summary>
/// Runs every live animation once per frame; made on first use and kept across scene loads.
/// </summary>
public class EZAnimator : MonoBehaviour
{
	static EZAnimator ins;
	static readonly List<EZAnimation> running = new List<EZAnimation>();

	internal static void Add(EZAnimation anim)
	{
		if (ins == null)
		{
			GameObject go = new GameObject("EZAnimator");
			DontDestroyOnLoad(go);
			ins = go.AddComponent<EZAnimator>();
		}
		running.Add(anim);
	}

	internal static void Remove(EZAnimation anim)
	{
		running.Remove(anim);
	}

	void Update()
	{
		foreach (EZAnimation anim in running.ToArray())
			if (running.Contains(anim) && !anim.Step(Time.deltaTime))
				running.Remove(anim);
	}
}
