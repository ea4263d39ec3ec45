/*
 * An armory building that can show a card tooltip.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IArmoryBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		void ShowCardTooltip();
	}
}
