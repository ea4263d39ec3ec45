/*
 * Listener for boost price changes and the end of a cooldown.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IClanCastleBuilldingListener {
		void OnBoostPriceChanged(int price);
		void OnCooldownEnd();
	}
}
