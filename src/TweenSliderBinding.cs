/*
 * Animates a slider toward a bound float property. Bind subscribes to the property found at Path
 * and Unbind drops it. Each change restarts an added TweenSlider from 0 to the new value over
 * Duration seconds.
 */
using EZData;
using UnityEngine;

public class TweenSliderBinding : NguiBinding
{
	public float Duration = 1f;
	private Property<float> property;
	private bool isInited;
	private TweenSlider tween;
	public override void Awake()
	{
		base.Awake();
		tween = base.gameObject.AddComponent<TweenSlider>();
	}

	protected override void Bind()
	{
		base.Bind();
		NguiDataContext context = this.GetContext(this.Path);
		// Without a context only a warning is logged and property stays null, so this binding
		// receives no change notifications.
		if (context == null)
		{
			Debug.LogWarning("TweenSliderBinding.Bind - context is null " + NguiUtils.GetPathDepth(this.Path));
			return;
		}
		property = context.FindProperty<float>(this.Path, this);
		property.OnChange += OnChange;
	}

	protected override void Unbind()
	{
		base.Unbind();
		if (property == null)
		{
			return;
		}
		property.OnChange -= OnChange;
		property = null;
	}

	protected override void OnChange()
	{
		base.OnChange();
		tween.duration = Duration;
		tween.method = UITweener.Method.Linear;
		tween.from = 0;
		tween.to = property.GetValue();
		tween.ResetToBeginning();
		tween.PlayForward();
		tween.enabled = true;
	}
}
