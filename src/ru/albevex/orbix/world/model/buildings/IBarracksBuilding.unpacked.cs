/*
 * A barracks building that can show a card tooltip.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IBarracksBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		void ShowCardTooltip();
	}
}
