/*
 * An alchemist building that can show a card tooltip.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IAlchemistBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		void ShowCardTooltip();
	}
}
