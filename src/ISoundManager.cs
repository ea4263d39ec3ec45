/*
 * Plays, plays once and stops SoundTrigger cues. Initialize takes a parent object for audio
 * sources and a MonoBehaviour. State is loaded and set per SoundType, and coroutines can be
 * started and stopped through the manager.
 */
using UnityEngine;
using System;
using System.Collections;

public interface ISoundManager
{
	void Play(SoundTrigger soundTrigger);

	void PlayOnce(SoundTrigger soundTrigger, bool allowMany = true);

	void Stop(SoundTrigger soundTrigger);

	/// <summary>
	/// Unlike the overload above, allowMany has no default here, so a caller passing a callback
	/// must state it.
	/// </summary>
	void PlayOnce(SoundTrigger soundTrigger, Action callback, bool allowMany);

	void Initialize(GameObject audioSourceParent, MonoBehaviour applicationManager);

	void LoadState();

	void StartCoroutine(IEnumerator coroutine);

	void StopCoroutine(IEnumerator coroutine);

	void SetState(SoundType soundType, bool state);
}
