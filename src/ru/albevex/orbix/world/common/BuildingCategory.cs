/*
 * Broad building groups; NoBuilding is first and therefore the zero default.
 */
namespace ru.albevex.orbix.world.common{
	public enum BuildingCategory
	{
		NoBuilding,
		Resource,
		Defense,
		Army,
		Underground,
		DecorBuilding,
	}
}
