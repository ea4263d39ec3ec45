/*
 * Listener for army-camp training: start with elapsed time, queue add, remove and clear, ticks,
 * and troop-count changes.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IArmyCampListener {
		void OnTrainingStart(int unitId, float elapsedTime);
		void OnUnitAddToQueue (int unitId);
		void OnUnitRemoveFromQueue (int unitId);
		void OnTrainingQueueClear ();
		void OnTick ();
		void OnTroopsCountChanged (int unitId);
	}
}
