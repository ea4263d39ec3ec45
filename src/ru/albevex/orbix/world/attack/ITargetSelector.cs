using System.Collections.Generic;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.attack{
	/// <summary>
	/// Finds one ITargetBase for a battle controller in a given sector; units and buildings are
	/// included by default. A provider and an ordered TargetTypeEnum priority list are set
	/// separately.
	/// </summary>
	public interface ITargetSelector {
		ITargetBase FindTarget(IBattleController controller, IPlanetSector currentSector, bool includeUnits = true, bool includeBuildings = true);
		void SetTargetProvider(ITargetProvider provider);
		void SetTargetPriority(List<TargetTypeEnum> priority);
	}
}
