/*
 * Plays each trigger on its category's single shared AudioSource, so starting one clip stops
 * whatever that source was playing. Pause toggles on that source, and stopping also clears its
 * clip.
 */
using Assets.Common.Extensions;
using IoC;
using UnityEngine;

public class SoundSFX : BaseSFX
{
    #region Унаследовано от BaseSFX

    protected override void OnPlay(AudioClip clip, float volume)
    {
        Source.Stop();

        // A volume of zero marks a muted category, so the clip still loads but stays silent.
        if (Source.volume != 0)
            Source.volume = volume;

        Source.clip = clip;

        if (Source.enabled)
        {
            Source.Play();
        }
    }

    protected override void OnTogglePause()
    {
        if (Source.enabled)
        {
            if (Source.isPlaying)
                Source.Pause();
            else
                Source.UnPause();
        }
    }

    protected override void OnStop()
    {
        Source.Stop();
        Source.clip = null;
    }

    #endregion
}
