/*
 * Drives a sector's highlight and its locked-tap feedback by tinting every child SpriteRenderer.
 * Select turns the pulse on or off, Update tints each frame while selected, and
 * ShowLockedSectorEffect plays one locked effect at a time, blocking repeats until it stops.
 */
using UnityEngine;
using ru.albevex.orbix.world.model;
using Assets.src.ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.effects;

public class SectorAppearanceManager : MonoBehaviour
{
    #region Inject

    [IoC.Inject]
    public IEffectFactory EffectFactory { private get; set; }
    [IoC.Inject]
    public IProfiles Profiles { private get; set; }


    #endregion

    /// <summary>
    /// Read by Update each frame; while true, the blinking tint overrides any other color set on
    /// the child sprites.
    /// </summary>
    private bool isSelected;
    /// <summary>
    /// Guards against stacking locked effects; cleared only by the effect's stop callback.
    /// </summary>
    private bool isLockedForTap;
    public float selectedSectorBlinkingPeriod = 1.5f;
    public float selectedSectorMinWhiteLevel = 0.7f;
    public float selectedSectorMaxWhiteLevel = 0.9f;

    public void Select(bool status)
    {
        isSelected = status;
        if (!isSelected)
        {
            SetColor(255, 255, 255);
        }
    }

    public void ShowLockedSectorEffect()
    {
        if (isLockedForTap) { return; }
        else
        {
            isLockedForTap = true;
            var lockedSectorEffect = EffectFactory.CreateEffect<LockedSectorEffect>(gameObject);
            lockedSectorEffect.Play();
            lockedSectorEffect.OnEffectStopped += () =>
            {
                isLockedForTap = false;
                // Detaching the handler keeps the effect from resetting the flag again if it is
                // reused.
                lockedSectorEffect.OnEffectStopped = null;
        };
            // The red message is skipped on PvP planets and when no profiles were injected.
            if(Profiles != null &&  !Profiles.IsPvpPlanet())
            {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("LockSectorClickMsg", true));
            }
        }
    }

    private void SetColor(float r,float g,float b)
    {
        // Fetched on every call, so children added later are tinted too.
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer rend in renderers)
        {
            // Alpha is kept so fades on individual sprites survive the tint.
            rend.color = new Color(r, g, b, rend.color.a);
        }
    }

    private void Update()
    {
        if (isSelected)
        {
            // Ranges 0..2; with the default 1.5 s period it completes one cycle every 1.5 seconds.
            float sinusoidalPeriod = (1 + Mathf.Sin(2 * Mathf.PI * Time.time / selectedSectorBlinkingPeriod));
            // Maps the 0..2 wave onto min..max; with defaults 0.7 and 0.9, a wave value of 1 gives
            // 0.7 + 0.5 * 1 * 0.2 = 0.8.
            float v = selectedSectorMinWhiteLevel + 0.5f * sinusoidalPeriod * (selectedSectorMaxWhiteLevel - selectedSectorMinWhiteLevel);
            SetColor(v, v, v);
        }
    }
}
