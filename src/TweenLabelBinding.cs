/*
 * Animates a bound integer label. Awake moves the binding's format to an added TweenLabel so the
 * binding writes the plain value, and each change tweens linearly to the new number.
 */
using UnityEngine;

public class TweenLabelBinding : MonoBehaviour
{
	private NguiTextBinding nguiTextBinding;
	private TweenLabel tweenLabel;
	public float durationAnimation = 1f;
	public bool fromZero = true;

	private void Awake()
	{
		nguiTextBinding = GetComponent<NguiTextBinding>();
		tweenLabel = base.gameObject.AddComponent<TweenLabel>();
		tweenLabel.Format = nguiTextBinding.Format;
		nguiTextBinding.Format = "{0}";
		nguiTextBinding.OnValueChange += OnValueChange;
	}
	private void OnValueChange(string newValue)
	{
		tweenLabel.duration = durationAnimation;
		tweenLabel.method = UITweener.Method.Linear;
		var currentValue = GetComponent<UILabel>().text;
		if (fromZero)
		{
			tweenLabel.from = 0;
		}
		else
		{
			// A label text that is not a plain integer makes from 0; a non-integer newValue means
			// the tween is not restarted.
			int.TryParse(currentValue, out tweenLabel.from);
		}
		if (int.TryParse(newValue, out tweenLabel.to))
		{
			tweenLabel.ResetToBeginning();
			tweenLabel.PlayForward();
			tweenLabel.enabled = true;
		}
	}
}
