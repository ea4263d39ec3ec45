/*
 * A core with activation, a try variant, activation cost and a settable last active time.
 */
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.model.sectors {
	public interface ICore {
		void TryStartCoreActivation();
		void StartActivateCore();
		ResourceMap GetCoreActivationCost ();

		int LastActiveTime { get; set;}
	}
}
