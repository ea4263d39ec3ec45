/*
 * Describes one island's card store, which is initialised from a Planet and then counted, added
 * to, set, upgraded and tooltip-checked.
 */
using generated.com.albevex.orbix.messages.structures;

using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.managers {
	public interface IIslandDeckManager {
		void Init(Planet structure);
		IslandData GetData();

		int GetCardCount();
		void AddCard(int count);
		void SetCard(int count);
		void Upgrade();

		void CheckCardTooltip ();
	}
}
