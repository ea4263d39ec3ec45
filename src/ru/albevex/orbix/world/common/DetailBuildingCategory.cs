/*
 * Thirteen building groups; Production is zero and so the default.
 */
namespace ru.albevex.orbix.world.common
{
	public enum DetailBuildingCategory
	{
		Production,
		Storage,
		ArmyCamp,
		Clan,
		Defense,
		BlankSector,
		Alchemist,
		Barracks,
		Island,
		UnitHub,
		DecorBuildings,
		Armory,
		Habitat
	}
}
