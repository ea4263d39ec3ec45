/*
 * Plays the old man's tutorial sounds through the inherited SoundManager, one method per
 * SoundTrigger. Each method calls CheckInject first, and the override here runs the base
 * CheckInject and then StopAllEvilManVoiceSound, so that stop happens before every sound this
 * class plays. The four idle methods play only when CheckRandom returns true, while the appear,
 * defeat, disappear, speak and victory sounds always play.
 */
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
	public class OldManTutorialSound : TutorialSound
	{
		public void PlayOldManAppear()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.OldMan_Appear, true);
		}
		
		public void PlayOldManDefeat()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.OldMan_Defeat, true);
		}
		
		public void PlayOldManDisappear()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.OldMan_Disappear, true);
		}
		
		/// <summary>
		/// Because of the CheckRandom gate, a call to an idle method may produce no sound; the
		/// preceding stop still happens either way.
		/// </summary>
		public void PlayOldManIdle()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.OldMan_Idle, true);
			}
		}

		public void PlayOldManIdleFear()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.OldMan_IdleFear, true);
			}
		}
		
		public void PlayOldManIdleHappy()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.OldMan_IdleHappy, true);
			}
		}
		
		public void PlayOldManIdleWar()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.OldMan_IdleWar, true);
			}
		}
		
		public void PlayOldManSpeak()
		{
			CheckInject();
			this.SoundManager.PlayOnce(SoundTrigger.OldMan_Speak, true);
		}
		
		public void PlayOldManSpeakFear()
		{
			CheckInject();
			this.SoundManager.PlayOnce(SoundTrigger.OldMan_SpeakFear, true);
		}
		
		public void PlayOldManSpeakHappy()
		{
			CheckInject();
			this.SoundManager.PlayOnce(SoundTrigger.OldMan_SpeakHappy, true);
		}

		public void PlayOldManSpeakWar()
		{
			CheckInject();
			this.SoundManager.PlayOnce(SoundTrigger.OldMan_SpeakWar, true);
		}
		
		public void PlayOldManVictory()
		{
			CheckInject();
			this.SoundManager.PlayOnce(SoundTrigger.OldMan_Victory, true);
		}

		protected override void CheckInject()
		{
			base.CheckInject();
			StopAllEvilManVoiceSound();
		}
	}
}
