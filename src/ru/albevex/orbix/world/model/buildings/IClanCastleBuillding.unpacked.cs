/*
 * Extends IArmyBuilding with a troop-request cooldown read as time left and time elapsed, its gem
 * price, listener subscription and boosting. It also sets the clan icon from bytes or a string and
 * takes an initial unit array.
 */
namespace ru.albevex.orbix.world.model.buildings {
	public interface IClanCastleBuillding : IArmyBuilding, IBuilding, IMonoBehaviour, ITargetBase {
		bool IsCooldown { get; }
		float CooldownLeftTime { get; }
		float CooldownElapsedTime { get; }

		int GetRequestTroopsNowPriceGem { get; }

		void SubscribeListener (IClanCastleBuilldingListener listener);
		void StartCooldownRequestTroops (float elapsedTime = 0);
		void RequestTroops (string msg);
		void BoostCooldown ();

		void InitClanIcon(byte[] clanEmblem);
		void InitClanIcon (string clanIcon);
		void InitUnits (int[] units);

		int[] InitedUnits {get; }
	}
}
