/*
 * Attack kinds; None is the zero default, followed by three battle variants.
 */
namespace ru.albevex.orbix.world.common {
	public enum AttackStateEnum {
		None,
		Battle,
		MissionBattle,
		VisitBattle
	}
}
