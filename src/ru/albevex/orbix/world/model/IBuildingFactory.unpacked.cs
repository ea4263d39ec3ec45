/*
 * Factory that builds an IBuilding from a unique id, a level and a parent sector.
 */
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.model {
	public interface IBuildingFactory {
		IBuilding CreateBuilding (int uniqueId, int level, IPlanetSector parent);
	}
}
