/*
 * Effect contract: Play, Stop, an IsPlaying flag and a stop callback.
 */
using System;

namespace ru.albevex.orbix.world.effects {
	public interface IBaseFX {
		Action OnEffectStopped {get;set;}
		bool IsPlaying { get; }
		void Play();
		void Stop();
	}
}
