/*
 * Listener for an upgrade's start, each tick with time left, and end.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IAlchemistBuildingListener {
		void OnStartUpgrade ();
		void OnTickUpgrade (int timeLeft);
		void OnEndUpgrade();
	}
}
