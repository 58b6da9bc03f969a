// Stand-in for NGUI's tweens (UITweener, TweenAlpha) and EventDelegate: a linear tween advanced each Update.
using UnityEngine;
using AnimationOrTween;

public class EventDelegate { }

// Plays while enabled; on reaching the end it disables itself.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor;
	Direction mDirection = Direction.Forward;

	public float tweenFactor { get { return mFactor; } }

	protected void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? dt / duration : 1f) * (int)mDirection);
		OnUpdate(mFactor);
		if (mDirection == Direction.Forward ? mFactor >= 1f : mFactor <= 0f) enabled = false;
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
		mFactor = (mDirection == Direction.Reverse) ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

// Fades the alpha of the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
