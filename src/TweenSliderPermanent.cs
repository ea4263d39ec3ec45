/*
 * Slider tween whose animated value is shifted by a fixed baseValue.
 */
using UnityEngine;

public class TweenSliderPermanent : TweenSlider
{
    public float baseValue;

    /// <summary>
    /// With baseValue 0.5, from 0 and to 0.2, factor 0.5 shows 0.6 on the slider.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { cachedSlider.value = baseValue + from * (1f - factor) + to * factor; }

    static public TweenSliderPermanent Begin(GameObject go, float from, float to, float duration, float baseValue)
    {
        TweenSliderPermanent comp = UITweener.Begin<TweenSliderPermanent>(go, duration);
        // Resetting before setting the ends makes a restart begin at factor 0.
        comp.ResetToBeginning();
        comp.from = from;
        comp.to = to;
        comp.baseValue = baseValue;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
