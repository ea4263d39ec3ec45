/*
 * Plays a trigger's clip through the shared audio source pool instead of its own source, and only
 * while the category's Source is enabled. The pause and stop hooks do nothing, and ForceStop halts
 * the category Source.
 */
using System;
using Assets.Common.Extensions;
using UnityEngine;
using IoC;
using Object = UnityEngine.Object;

public class OneShotSFX : BaseSFX
{
    #region Properties And Variables

    [Inject]
    public IAudioSourcePool AudioSourcePool { private get; set; }

    #endregion

    #region Унаследовано от BaseSFX

    protected override void OnPlay(AudioClip clip, float volume)
    {
        if (Source.enabled)
        {
            AudioSourcePool.PlaySound(Trigger, clip, volume);
        }
    }

    protected override void OnTogglePause() { }

    protected override void OnStop() { }

    public override void ForceStop()
    {
        if (IsPlaying)
        {
            Source.Stop();
        }

        base.ForceStop();
    }

    #endregion
}
