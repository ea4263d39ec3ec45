/*
 * Game mode choices; Normal is 0 and so is the enum's default value.
 */
namespace ru.albevex.orbix
{
	public enum GameModeEnum
	{
		Normal,
		InfiniteUnits,
		UnitsWithoutMana,
		CalculateMaxUnitsFromTHWithoutMana,
		CalculateMaxUnitsFromTHNormal
	}
}
