// Stand-in for the NGUI plug-in's tweens: each runs in the engine's frame loop from `from` to `to` over
// `duration` (after `delay`, eased by `method`, repeated by `style`), sets its value on the target and calls
// its onFinished delegates when a one-shot run ends.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>
	/// Null by default, so the eased value reaches OnUpdate unchanged; NGUI gives each tweener a
	/// two-key curve from 0 to 1 to start with.
	/// </summary>
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	// Steps the tween in FixedUpdate by the fixed time step instead of in Update.
	public bool UseFixedUpdate;

	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mSign = 1f;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	// The first step is taken by the first Update.
	protected virtual void Start()
	{
	}

	void Update()
	{
		if (!UseFixedUpdate)
			Step(RealTime.deltaTime);
	}

	void FixedUpdate()
	{
		if (UseFixedUpdate)
			Step(Time.fixedDeltaTime);
	}

	void Step(float delta)
	{
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
				return;
			delta = -mDelayLeft;
		}
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mSign * delta;

		if (style == Style.Loop && mFactor > 1f)
			mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mSign = -mSign;
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			foreach (EventDelegate callback in onFinished.ToArray())
				callback.Execute();
		}
		else
			Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);
		const float pi = Mathf.PI;
		switch (method)
		{
			case Method.EaseIn: value = 1f - Mathf.Sin(0.5f * pi * (1f - value)); break;
			case Method.EaseOut: value = Mathf.Sin(0.5f * pi * value); break;
			case Method.EaseInOut: value = value - Mathf.Sin(2f * pi * value) / (2f * pi); break;
			case Method.BounceIn: value = 1f - Bounce(1f - value); break;
			case Method.BounceOut: value = Bounce(value); break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(value) : value, isFinished);
	}

	// Falls, then rebounds three times with shrinking height, ending at 1.
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward = true)
	{
		// Only enables the tween, so its first step waits for the next Update; NGUI's Play also
		// steps it once right away.
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate del)
	{
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		onFinished.Add(new EventDelegate(del));
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		AddOnFinished(del);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		// Leaves onFinished and animationCurve as they were, so callbacks added for an earlier run
		// fire again; NGUI's Begin clears onFinished and resets the curve.
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	// Shared end of the Begin helpers: with no duration the end value is set at once and the tween stops.
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set
		{
			if (worldSpace)
				transform.position = value;
			else
				transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public void SetStartToCurrentValue()
	{
		from = value;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(from * (1f - factor) + to * factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return Finish(comp, duration);
	}
}

// Fades the widget or panel on its object, or else its sprite renderer.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
				return rect.alpha;
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			return sprite != null ? sprite.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (rect != null)
				rect.alpha = value;
			else if (sprite != null)
			{
				Color c = sprite.color;
				c.a = value;
				sprite.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.delay = delay;
		return Finish(comp, duration);
	}
}
