/*
 * A resource storage: capacity at this, next and last level, stored amount per type, and tooltip
 * setup.
 */
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.model.buildings {
	public interface IStorageBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		ResourceMap GetStorageCapacity();
		ResourceMap GetNextLevelStorageCapacity();
		ResourceMap GetLastLevelStorageCapacity();
		float GetStoredAmount(ResourceType type);
		void InitTooltip ();
	}
}
