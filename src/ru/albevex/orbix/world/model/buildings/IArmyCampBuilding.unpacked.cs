/*
 * Extends IArmyBuilding with an int-to-int training queue, current and future training units, and
 * loading and clearing of units at init.
 */
using external.OrderedDictionary;

using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.model.buildings {
	public interface IArmyCampBuilding : IArmyBuilding, IBuilding, IMonoBehaviour, ITargetBase {
		void OnUnitsChanged();

		void AddUnitForInit (int id);
		void ClearUnits ();

		/// <summary>
		/// global:: is required because, inside this namespace, external would first resolve to
		/// ru.albevex.orbix.external.
		/// </summary>
		global::external.OrderedDictionary.OrderedDictionary<int, int> TrainingQueue { get; set;}
		int CurrentTime { get; }
		UnitData CurrentTrainingUnit { get; }
		UnitData FutureTrainingUnit { get; set;}

	}
}
