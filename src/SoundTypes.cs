/*
 * Serializable records that pair a trigger with its class, its play mode and its sound category.
 */
using System;

[Serializable]
public class SoundSFXException
{
    public SoundTrigger Trigger;
    public SoundSFXInformer Informer;
}

[Serializable]
public class SoundSFXInformer
{
    public SoundType SoundType;
    public PlayType PlayType;
    public PlayFunction PlayFunction;
}
