using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clips of one SoundTrigger and how they are picked (PlayType); subclasses decide how a
/// picked clip is played on the shared Source of its SoundType.
/// </summary>
public abstract class BaseSFX
{
    public SoundTrigger Trigger { get; set; }
    public SoundType SoundType { get; set; }
    public PlayType PlayType { get; set; }

    protected AudioSource Source { get; private set; }
    protected bool IsPlaying { get; private set; }

    private ISoundManager manager;
    private List<AudioClip> clips;
    private float volume;
    private int lastIndex = -1;

    public void Initialize(ISoundManager manager, AudioSource source, List<AudioClip> clips, GameObject parent, float volume)
    {
        this.manager = manager;
        Source = source;
        this.clips = clips;
        this.volume = volume;
    }

    public void Play()
    {
        AudioClip clip = NextClip();
        if (clip == null)
        {
            return;
        }
        IsPlaying = true;
        OnPlay(clip, volume);
    }

    /// <summary>
    /// Plays one clip and calls back when it has run its length; without allowMany nothing starts
    /// while this trigger is still playing. With no clip the callback runs at once.
    /// </summary>
    public void PlayOnce(Action callback, bool allowMany)
    {
        if (!allowMany && IsPlaying)
        {
            return;
        }
        AudioClip clip = NextClip();
        if (clip == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        IsPlaying = true;
        OnPlay(clip, volume);
        manager.StartCoroutine(WaitEnd(clip.length, callback));
    }

    private IEnumerator WaitEnd(float length, Action callback)
    {
        yield return new WaitForSeconds(length);
        IsPlaying = false;
        if (callback != null)
        {
            callback();
        }
    }

    public void TogglePause()
    {
        OnTogglePause();
    }

    public virtual void ForceStop()
    {
        IsPlaying = false;
        OnStop();
    }

    private AudioClip NextClip()
    {
        if (clips == null || clips.Count == 0)
        {
            return null;
        }
        int index = 0;
        if (PlayType == PlayType.Random)
        {
            index = UnityEngine.Random.Range(0, clips.Count);
        }
        else if (PlayType == PlayType.RandomWithoutReplays && clips.Count > 1)
        {
            do
            {
                index = UnityEngine.Random.Range(0, clips.Count);
            } while (index == lastIndex);
        }
        lastIndex = index;
        return clips[index];
    }

    protected abstract void OnPlay(AudioClip clip, float volume);

    protected abstract void OnTogglePause();

    protected abstract void OnStop();
}
