/*
 * Attack range and blind spot for buildings that have a reach.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IBuildingWithRange {
		float GetAttackRange();
		float GetBlindSpot();
	}
}
