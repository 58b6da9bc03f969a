// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale) and EventDelegate: a linear tween advanced each Update.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }
}

// Plays while enabled; on reaching the end of a Once tween it disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mWait = -1f;
	Direction mDirection = Direction.Forward;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mWait < 0f) mWait = delay;
		if (mWait > 0f) { mWait -= dt; return; }

		mFactor += (duration > 0f ? dt / duration : 1f) * (int)mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = Direction.Reverse; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = Direction.Forward; }
		}

		if (style == Style.Once && (mDirection == Direction.Forward ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			for (int i = 0; i < onFinished.Count; ++i) onFinished[i].Execute();
		}
		else Sample(mFactor, false);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	// Back to the start of the current direction: 0 when playing forward, 1 in reverse.
	public void ResetToBeginning()
	{
		mWait = -1f;
		mFactor = (mDirection == Direction.Reverse) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);
}

// Fades the alpha of the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
