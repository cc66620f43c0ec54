// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenColor, TweenAlpha,
// TweenOrthoSize): they run in Update over their delay and duration (scaled time unless
// ignoreTimeScale), apply their value, then disable themselves and send callWhenFinished to
// eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float direction = 1f;
	float delayLeft = -1f;
	float lastRealTime = -1f;

	/// <summary>
	/// Applies the value at this point of the tween (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate(float factor);

	void OnEnable()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if (delayLeft < 0f) delayLeft = delay;
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			if (delayLeft > 0f) return;
			dt = -delayLeft;
			delayLeft = 0f;
		}
		factor = duration > 0f ? factor + direction * dt / duration : (direction > 0f ? 1f : 0f);
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else OnUpdate(factor);
	}

	/// <summary>
	/// Runs the tween towards "to" (forward) or back towards "from".
	/// </summary>
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		delayLeft = -1f;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction; it plays again while enabled.
	/// </summary>
	public void ResetToBeginning()
	{
		factor = direction > 0f ? 0f : 1f;
		delayLeft = -1f;
		OnUpdate(factor);
	}

	public void Reset() { ResetToBeginning(); }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.delay = 0f;
		tw.direction = 1f;
		tw.factor = 0f;
		tw.delayLeft = -1f;
		tw.enabled = true;
		if (duration <= 0f)
		{
			tw.factor = 1f;
			tw.OnUpdate(1f);
			tw.enabled = false;
		}
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = go.GetComponent<TweenPosition>();
		Vector3 start = go.transform.localPosition;
		if (tw == null) { tw = go.AddComponent<TweenPosition>(); tw.enabled = false; }
		tw.from = start;
		tw.to = pos;
		return Begin<TweenPosition>(go, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f)
	{
		// Only a UIWidget on the same object takes the colour in this stub; NGUI's TweenColor also
		// tints a Light or a renderer's material.
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		// Only a UIWidget's alpha changes in this stub; NGUI's TweenAlpha also fades a UIPanel.
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, f);
	}
}

public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f) { GetComponent<Camera>().orthographicSize = Mathf.Lerp(from, to, f); }

	public static TweenOrthoSize Begin(GameObject go, float duration, float size)
	{
		TweenOrthoSize tw = go.GetComponent<TweenOrthoSize>();
		float start = go.GetComponent<Camera>().orthographicSize;
		if (tw == null) { tw = go.AddComponent<TweenOrthoSize>(); tw.enabled = false; }
		tw.from = start;
		tw.to = size;
		return Begin<TweenOrthoSize>(go, duration);
	}
}
