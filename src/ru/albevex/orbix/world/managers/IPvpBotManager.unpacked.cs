/*
 * Covers PvP bot setup, a fixed-step tick, naming from a seed and counting available training.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.managers {
	public interface IPvpBotManager {
		void Init();
		void FixedUpdate();
		string GetBotName(int seed);
		int CountAvailableTraining ();
	}
}
