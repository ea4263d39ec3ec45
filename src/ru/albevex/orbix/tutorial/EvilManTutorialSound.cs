/*
 * Plays the evil character's tutorial sounds through the inherited SoundManager. Every play method
 * first calls CheckInject, and this override runs the base check and then stops a fixed range of
 * triggers before the new sound starts. The two idle sounds play only when CheckRandom returns
 * true.
 */
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
	public class EvilManTutorialSound : TutorialSound
	{
		public void PlayEvilManAppear()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.EvilMan_Appear, true);
		}
		
		public void PlayEvilManDefeat()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.EvilMan_Defeat, true);
		}
		
		public void PlayEvilManIdle()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.EvilMan_Idle, true);
			}
		}
		
		public void PlayEvilManIdleWar()
		{
			CheckInject();
			if (CheckRandom())
			{
				SoundManager.PlayOnce(SoundTrigger.EvilMan_IdleWar, true);
			}
		}
		
		public void PlayEvilManSpeak()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.EvilMan_Speak, true);
		}
		
		public void PlayEvilManSpeakWar()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.EvilMan_SpeakWar, true);
		}

		public void PlayEvilManVictory()
		{
			CheckInject();
			SoundManager.PlayOnce(SoundTrigger.EvilMan_Victory, true);
		}

		protected void StopAllOldManVoiceSound()
		{
			// Casts each integer from 2000 through 2011, twelve values in all, to SoundTrigger and
			// stops it.
			for (int i = 2000; i < 2012; i++)
			{
				SoundManager.Stop((SoundTrigger)i);
			}
		}

		protected override void CheckInject()
		{
			base.CheckInject();
			StopAllOldManVoiceSound();
		}
	}
}
