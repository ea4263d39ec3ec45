/*
 * Sorting values run from 5 to 9; no member is zero.
 */
namespace ru.albevex.orbix.world.common {
	public enum SortingLayers {
		Sectors = 5,
		Buildings = 6,
		Buildings_second_altas = 7,
		Units = 8,
		Foreground = 9
	}
}
