/*
 * Animates a UISlider toward the player's experience-slider value whenever that bound property
 * reports a change. Awake subscribes the handler and OnDestroy removes it, while the handler adds
 * or reuses a TweenSlider component that destroys itself once finished.
 */
using Assets.Common.Extensions;
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class ExperienceSliderTweener : MonoBehaviour
{
    public UISlider slider;

    public bool isInitialized;

    public float durationAnimation = 1f;

    private void Awake()
    {
        this.GetRootContext().Player.ExperienceSliderProperty.OnChange += new EZData.NotifyPropertyChanged(this.ExperienceSliderPropertyOnOnChange);
        // The handler sets isInitialized, so this initial sync runs only when the flag is still
        // false.
        if (!this.isInitialized)
        {
            this.ExperienceSliderPropertyOnOnChange();
        }
    }

    private void OnDestroy()
    {
        this.GetRootContext().Player.ExperienceSliderProperty.OnChange -= new EZData.NotifyPropertyChanged(this.ExperienceSliderPropertyOnOnChange);
    }

    private void ExperienceSliderPropertyOnOnChange()
    {
        this.isInitialized = true;
        float value = this.slider.value;
        float experienceSlider = this.GetRootContext().Player.ExperienceSlider;
        TweenSlider tweenSlider = this.gameObject.GetOrAddComponent<TweenSlider>();
        // If the new target is not above the current value, the tween restarts from zero: slider
        // at 0.9 with a target of 0.2 animates 0 → 0.2.
        if (value < experienceSlider)
        {
            tweenSlider.from = value;
            tweenSlider.to = experienceSlider;
        }
        else
        {
            tweenSlider.from = 0f;
            tweenSlider.to = experienceSlider;
        }
        tweenSlider.duration = this.durationAnimation;
        tweenSlider.ResetToBeginning();
        tweenSlider.ResetToBeginning();
        tweenSlider.PlayForward();
        // Removing the component on finish lets the next change obtain a fresh tween through
        // GetOrAddComponent.
        tweenSlider.onFinished.Add(new EventDelegate(delegate()
        {
            Destroy(tweenSlider);
        }));
    }
}
