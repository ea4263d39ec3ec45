/*
 * A troop-holding building: capacity at this, next and last level, used and available space, and a
 * settable list of unit ids with add, remove and full checks.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.world.model.buildings {
	public interface IArmyBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		int GetTroopsCapacity();
		int GetNextLevelTroopsCapacity();
		int GetLastLevelTroopsCapacity();

		int GetUsedSpace();
		int GetAvailableSpace();
		int GetAvailableSpace(byte[] unitLevels);

		List<int> Units { get; set;}
		List<int> GetAllUnits ();
		void AddUnit (int id);
		void RemoveUnit (int id);
		bool IsFull ();
	}
}
