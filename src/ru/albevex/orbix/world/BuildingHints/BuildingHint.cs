/*
 * Hint kinds: Common, Unit, Core, then tooltips for production, storage, HP, upgrades and friend
 * boosts.
 */
namespace ru.albevex.orbix.world.BuildingHints{
	public enum BuildingHint {
		Common,
		Unit,
		Core,
		ProductionTooltip,
		ArmyCampFullTooltip,
		StorageTooltip,
		HPTooltip,
		IslandHPTooltip,
		BoostFriendTooltipArmy,
		BoostFriendTooltipBuildings,
		BoostFriendTooltipUndergroundSource,
		UpgradeTooltip
	}
}
