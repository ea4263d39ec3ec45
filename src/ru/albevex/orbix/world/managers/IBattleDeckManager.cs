/*
 * Deck and card inventory for units, spells, weapons and islands. Each kind follows one pattern: a
 * CurrentUpgrade property, a data getter, card count get, add and set, an upgrade call, a
 * TryUpgrade method and validity checks. Units, spells and weapons also each have a building level
 * getter, and weapons add ChangeWeapon and OnWeaponUse. The deck is built through Init from a
 * Planet and SetDeckItems, and can be read whole or filtered by kind.
 */
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.model.buildings;
using System;

namespace ru.albevex.orbix.world.managers{
	public interface IBattleDeckManager  {
		void Init (Planet structure);
		void SetDeckItems ();
		List<BattleDeckItem> GetItems ();
		List<BattleDeckItem> GetUnits ();
		List<BattleDeckItem> GetSpells ();
		List<BattleDeckItem> GetWeapons ();

		/// <summary>
		/// Deck membership is checked with a typeId plus an int type code, the same pair that
		/// AddCard places at an index.
		/// </summary>
		bool IsInDeck (int typeId, int type);
		int GetDeckIndex (int typeId, int type);

		/// <summary>
		/// sendUpdateDeck defaults to true; callers pass false to leave it out.
		/// </summary>
		void AddCard (int index, int typeId, int type, bool sendUpdateDeck = true );
		int GetFreeSlot ();
		int GetSlotsCount ();

		UnitData CurrentUpgradeUnit { get; set; }
		UnitData GetUnitData (int unitId);
		int GetUnitCardCount (int id);
		int[] GetUnitCardCounts ();
		void AddUnitCard (int id, int count);
		void SetUnitCard (int id, int count);
		int GetBarracksLevel ();
		void UpgradeUnit (int unitId);
		/// <summary>
		/// IsValidForUpdate, IsValidForUse and GetSortNumber are overloaded on UnitData, SpellData,
		/// WeaponData and IslandData. The static type of the argument picks which kind is checked.
		/// </summary>
		bool IsValidForUpdate (UnitData data);
		bool IsValidForUse (UnitData data);
		bool TryUpgradeUnit (UnitData data);
		int GetSortNumber (UnitData data);


		SpellData CurrentUpgradeSpell { get; set; }
		SpellData GetSpellData (int spellId);
		int GetSpellCardCount (int id);
		int[] GetSpellCardCounts ();
		void AddSpellCard (int id, int count);
		void SetSpellCard (int id, int count);
		int GetAlchimestLevel ();
		void UpgradeSpell (int spellId);
		bool IsValidForUpdate (SpellData data);
		bool IsValidForUse (SpellData data);
		bool TryUpgradeSpell (SpellData data);
		int GetSortNumber (SpellData data);

		Action OnWeaponUse { get; set; }
		WeaponData CurrentUpgradeWeapon { get; set; }
		WeaponData GetWeaponData (int weaponId);
		int GetWeaponCardCount (int weaponId);
		int[] GetWeaponCardCounts ();
		void AddWeaponCard (int id, int count);
		void SetWeaponCard (int id, int count);
		int GetArmoryLevel ();
		void UpgradeWeapon (int weaponId);
		void ChangeWeapon (IDefenseBuilding building, int weapon);
		bool IsValidForUpdate (WeaponData data);
		bool IsValidForUse (WeaponData data);
		bool TryUpgradeWeapon (WeaponData data);
		int GetSortNumber (WeaponData data);




		/// <summary>
		/// Islands take no id: a single island card count and a single data entry cover the whole
		/// kind.
		/// </summary>
		IslandData CurrentUpgradIsland { get; set; }
		IslandData GetIslandData ();
		int GetIslandCardCount ();
		void AddIslandCard (int count);
		void SetIslandCard (int count);
		void UpgradeIsland ();
		bool IsValidForUpdate (IslandData data);
		bool IsValidForUse (IslandData data);
		bool TryUpgradeIsland (IslandData data);
		int GetSortNumber (IslandData data);

	}
}
