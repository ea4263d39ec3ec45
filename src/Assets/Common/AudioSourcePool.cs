/*
 * Keeps a pool of AudioSources under one parent object. PlaySound reuses an idle source or adds a
 * new child source with playOnAwake off, so the pool grows only to the largest number of sounds
 * that played at the same time. Init must run before the first PlaySound, because new sources are
 * parented to the stored object. Deinit stops every source, destroys them all and forgets the
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AudioSources under one parent for one-shot sounds, so several can play at once; a source is
/// reused once its clip has finished.
/// </summary>
public class AudioSourcePool : IAudioSourcePool
{
    private GameObject parent;
    private readonly List<AudioSource> sources = new List<AudioSource>();

    public void Init(GameObject parent)
    {
        this.parent = parent;
    }

    public void Deinit()
    {
        StopAllSounds();
        foreach (AudioSource source in sources)
        {
            Object.Destroy(source.gameObject);
        }
        sources.Clear();
        parent = null;
    }

    public void PlaySound(SoundTrigger trigger, AudioClip clip, float volume)
    {
        // Find returns the first idle source in creation order: with three sources and only the
        // second idle, the second is reused.
        AudioSource source = sources.Find(s => !s.isPlaying);
        if (source == null)
        {
            GameObject go = new GameObject("AudioSource");
            go.transform.SetParent(parent.transform);
            source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            sources.Add(source);
        }
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }

    public void StopAllSounds()
    {
        foreach (AudioSource source in sources)
        {
            source.Stop();
        }
    }
}
