// Stand-in for NGUI's tweening: UITweener with TweenPosition, TweenScale and TweenColor (linear), and UIPlayTween.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
	// NGUI keeps this one beside the three enums of src/AnimationOrTween; only the triggers used here.
	public enum Trigger { OnClick, Manual, }
}

/// <summary>
/// Moves a value from "from" (factor 0) to "to" (factor 1) over duration seconds of real time while
/// enabled, forwards or in reverse; at the end it disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mSign = 1f;

	public Direction direction { get { return mSign < 0f ? Direction.Reverse : Direction.Forward; } }

	protected abstract void Sample (float factor);

	void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += mSign * ((duration > 0f) ? delta / duration : 1000f * delta);

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onFinished);
				current = null;
			}
		}
		else Sample(mFactor);
	}

	public void Play (bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward () { Play(true); }

	public void PlayReverse () { Play(false); }

	/// <summary>Reverses a tween that has moved, else plays it forward.</summary>
	public void Toggle ()
	{
		mSign = (mFactor > 0f) ? -mSign : 1f;
		enabled = true;
	}

	public void ResetToBeginning ()
	{
		mFactor = (mSign < 0f) ? 1f : 0f;
		Sample(mFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample (float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample (float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample (float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

/// <summary>
/// Plays the tweens on tweenTarget (its own object if none), on a click or when called. Like NGUI:
/// an inactive target is enabled first only with EnableThenPlay (else nothing plays); with a
/// DisableCondition the target is deactivated once its tweens end in that direction, or at once
/// if it has no tweens.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

	UITweener[] mTweens;

	GameObject target { get { return (tweenTarget == null) ? gameObject : tweenTarget; } }

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Play(true);
	}

	void Update ()
	{
		if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
		bool properDirection = true;
		foreach (UITweener tw in mTweens)
		{
			if (tw.enabled) return;
			if ((int)tw.direction != (int)disableWhenFinished) properDirection = false;
		}
		if (properDirection) target.SetActive(false);
		mTweens = null;
	}

	public void Play (bool forward)
	{
		GameObject go = target;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}

		mTweens = go.GetComponents<UITweener>();
		if (mTweens.Length == 0)
		{
			if (disableWhenFinished != DisableCondition.DoNotDisable) go.SetActive(false);
			mTweens = null;
			return;
		}

		if (playDirection == Direction.Reverse) forward = !forward;
		foreach (UITweener tw in mTweens)
		{
			if (playDirection == Direction.Toggle) tw.Toggle();
			else tw.Play(forward);
		}
	}
}
