/*
 * Animates a radial experience bar. The player's ExperienceSliderProperty change event records a
 * target fill. Update then moves the sprite's fillAmount toward that target by valStep, at most
 * once per step seconds, and snaps to the target once the fill reaches or passes it. A level
 * change empties the bar first, so the new level fills from zero.
 */
using EZData;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class ExperienceCircleSlider : MonoBehaviour
{
    public UISprite uiSprite;
    public bool isInitialized;
    public int  lustLvl;

    public float oldValue;
    public float newValue;


    public float timeStemp;
    public float timeStart;
    public float valStep;

    public float durationAnimation = 1;
    public float step = 0.01f;

	void OnEnable()
	{
	    this.GetRootContext().Player.ExperienceSliderProperty.OnChange += this.ExperienceSliderPropertyOnOnChange;
	    // Changes made while disabled were not heard, so every enable reads the current value.
	    ExperienceSliderPropertyOnOnChange();
	}

	void OnDisable()
	{
	    this.GetRootContext().Player.ExperienceSliderProperty.OnChange -= this.ExperienceSliderPropertyOnOnChange;
	}

    private void ExperienceSliderPropertyOnOnChange()
    {
        isInitialized = true;
        if(lustLvl != this.GetRootContext().Player.Level)
        {
            uiSprite.fillAmount = 0f;
            lustLvl = this.GetRootContext().Player.Level;
        }
        // The start point is the current fill, so a change that arrives mid-animation continues
        // from wherever the bar is.
        oldValue = uiSprite.fillAmount;
        if(oldValue != this.GetRootContext().Player.ExperienceSlider)
        {
            newValue = this.GetRootContext().Player.ExperienceSlider;
        }
    }

    private void Update()
    {
        if (oldValue != newValue && timeStemp + step < Time.time)
        {
                timeStemp = Time.time;
                // Example: going from 0.2 to 0.5 with valStep 0.05, the fill rises 0.05 per tick,
                // stops after about six ticks, and snaps to exactly 0.5.
                uiSprite.fillAmount += ((oldValue > newValue) ? -1 : 1) * valStep;
                if((oldValue < newValue && uiSprite.fillAmount >= newValue)
                    || (oldValue > newValue && uiSprite.fillAmount <= newValue)
                    )
                    StopTween();
        }
    }

    protected void StopTween()
    {
        uiSprite.fillAmount = newValue;
        oldValue = newValue;  
    }

}
