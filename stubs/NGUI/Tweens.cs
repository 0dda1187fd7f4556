// Stand-in for Tasharen NGUI's UITweener, TweenAlpha, TweenPosition, TweenRotation and TweenScale (not NGUI's code): a tween runs in its own Update on the engine's clock, applies its value, then sets its end value, calls its finish delegates and disables itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public GameObject eventReceiver { get; set; }
	public string callWhenFinished { get; set; }

	float factor, direction = 1f, startTime;
	bool started;

	public float tweenFactor { get { return factor; } }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!started)
		{
			started = true;
			startTime = now + delay;
		}
		if (now < startTime) return;
		factor += (duration > 0f ? 1f / duration : 1000f) * direction * dt;
		if (style == Style.Loop)
		{
			if (factor > 1f) factor -= Mathf.Floor(factor);
			else if (factor < 0f) factor += Mathf.Ceil(-factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 1f - (factor - Mathf.Floor(factor)); direction = -direction; }
			else if (factor < 0f) { factor = -factor; factor -= Mathf.Floor(factor); direction = -direction; }
		}
		if (style == Style.Once && (factor >= 1f || factor <= 0f))
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor, true);
			if (direction > 0f ? factor >= 1f : factor <= 0f)
			{
				enabled = false;
				EventDelegate.Execute(onFinished);
				if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else OnUpdate(factor, false);
	}

	void OnDisable() { started = false; }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		OnUpdate(factor, false);
	}

	/// <summary>
	/// f is the raw linear factor. NGUI first passes it through the tweener's animationCurve, so
	/// values here change at a constant rate.
	/// </summary>
	protected abstract void OnUpdate(float f, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float held = 1f;

	// The widget or panel on the same object, if it has one (looked up without making a placeholder one).
	UIRect Rect() { UIRect[] r = GetComponents<UIRect>(); return r.Length > 0 ? r[0] : null; }

	public float value
	{
		get { UIRect r = Rect(); return r != null ? r.alpha : held; }
		// When the object has no UIRect, the alpha is kept only in held. NGUI's TweenAlpha also
		// falls back to a SpriteRenderer or the renderer's material.
		set { held = value; UIRect r = Rect(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.LerpUnclamped(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = Vector3.LerpUnclamped(from, to, f); }
}
