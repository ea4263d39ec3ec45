/*
 * Layer kinds; None is -1, so the zero default is Sector.
 */
namespace ru.albevex.orbix.world.common
{
	public enum SectorLayerType{
		None = -1,
		Sector = 0,
		Island = 1,
		UndergroundSector = 2,
		Core = 3
	}
}
