/*
 * Provides tutorial sound behaviour with shared voice helpers. Stopping is done by stepping
 * through two numeric ranges of SoundTrigger values. Once injected, all voices stop whenever the
 * tutorial skips a step.
 */
using IoC;
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
	public abstract class TutorialSound : MonoBehaviour, IInitialize
	{
		/// <summary>
		/// Each range is iterated with its End value excluded: 2000 to 2011 gives 12 triggers and
		/// 2100 to 2106 gives 7.
		/// </summary>
		private const int OldManVoiceFirst = 2000;
		private const int OldManVoiceEnd = 2012;
		private const int EvilManVoiceFirst = 2100;
		private const int EvilManVoiceEnd = 2107;

		[Inject]
		public ISoundManager SoundManager { protected get; set; }

		[Inject]
		public ITutorialController TutorialController { protected get; set; }

		/// <summary>
		/// Injection happens here only if it has not been done yet, detected by a null
		/// SoundManager.
		/// </summary>
		protected virtual void CheckInject()
		{
			if (SoundManager == null)
			{
				MonoInjection.Inject(this);
			}
		}

		/// <summary>
		/// Unity's integer Random.Range excludes the upper bound, so this picks from 0 to 9 and
		/// returns true about one time in ten.
		/// </summary>
		protected bool CheckRandom()
		{
			return Random.Range(0, 10) == 0;
		}

		protected void StopAllVoiceSound()
		{
			StopAllOldManVoiceSound();
			StopAllEvilManVoiceSound();
		}

		protected void StopAllOldManVoiceSound()
		{
			for (int start = OldManVoiceFirst, end = OldManVoiceEnd; start < end; start++)
			{
				SoundManager.Stop((SoundTrigger)start);
			}
		}

		protected void StopAllEvilManVoiceSound()
		{
			for (int start = EvilManVoiceFirst, end = EvilManVoiceEnd; start < end; start++)
			{
				SoundManager.Stop((SoundTrigger)start);
			}
		}

		/// <summary>
		/// This hooks OnSkipStep, so any step skipped by a click cuts off both voice ranges.
		/// </summary>
		public void OnInject()
		{
			TutorialController.OnSkipStep += StopAllVoiceSound;
		}
	}
}
