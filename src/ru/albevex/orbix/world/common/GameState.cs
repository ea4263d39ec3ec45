/*
 * Top-level game modes; None is last, so Building is the zero default.
 */
namespace ru.albevex.orbix.world.common {
	public enum GameState {
		Building,
		Attack,
		ClanWarsMap,
		Visit,
		None
	}
}
