/*
 * Manages a spell deck initialised from a Planet. It tracks card counts per spell id, the deck's
 * DeckItem slots, whether a spell is in use in the deck, the alchemist level and spell upgrades.
 */
using generated.com.albevex.orbix.messages.structures;

using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.data;

using System.Collections.Generic;

namespace ru.albevex.orbix.world.managers {
	public interface ISpellDeckManager1 {
		void Init (Planet structure);
		SpellData GetSpellData (int spellId);

		int GetSpellCardCount(int id);
		int[] GetSpellCardCounts();
		void AddSpellCard(int id, int count);
		void SetSpellCard(int id, int count);
		void CheckSpellsCardTooltip();

		List<world.data.DeckItem> GetCurrentDeckSpells ();
		void RemoveSpell (int slotId);
		void ChangeSpellSlot (int slotId, int spellId);
		bool UseingInDeckSpell (int id);
		int GetAlchimestLevel ();
		void UpgradeSpell (int spellId);
	}
}
