/*
 * Covers the player-profile contract. It reads and changes resources, gems, cups, rating,
 * experience, level and league. Most of these values have an Action callback that listeners attach
 * to hear of variations. The contract also covers storage capacities, home production, unit,
 * spell, weapon and island levels, army-camp troops, friend help and the underlying IUserProfile.
 */
using generated.com.albevex.orbix.messages.structures;

using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;

using System;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.managers {
	public interface IProfileManager {
		/// <summary>
		/// Each event is a settable delegate property, so a listener that assigns with = drops all
		/// earlier listeners. Use += and -= to share it.
		/// </summary>
		Action<int> OnExperienceVariation { get; set; }
		Action<int> OnMaxExperienceVariation { get; set; }
		Action<int> OnRatingVariation { get; set; }
		Action<int, bool> OnLevelVariation { get; set; }
		Action<int> OnGemVariation { get; set; }
		Action<int> OnCupsVariation { get; set; }
		Action<int> OnChangeClanLevel { get; set; }
		Action<string> OnDisplayNameChanged { get; set; }
		Action<int> OnLeagueVariation { get; set; }

        Action<ResourceType, int> OnResourceVariation { get; set; }
		Action<ResourceMap> OnMaxResourceVariation { get; set; }
		Action<ResourceMap> OnMaxResourceVariationDelta { get; set; }
		Action<ResourceType, int> OnHomeProductionVariation { get; set; }
        Action<List<ResourceType>> OnUnlockedResourceTypeVariation { get; set; }

		ResourceMap StorageCapacities { get; set; }
		void ChangeCapacityValue (ResourceMap res);
		void Initialize ();

		void CheckClanLevel (int level);
		void ResetResourcs();
		int GetResourceValue(ResourceType type);
		ResourceMap GetStored();
		void ChangeStored(ResourceMap map);

		/// <summary>
		/// Unlike the int getters, this returns a float. isStart defaults to false, so ordinary
		/// calls can leave it out.
		/// </summary>
		float ChangeResourceValue(ResourceType resourceType, int delta, bool isStart = false);

		TownhallBuilding Townhall { get; }


		Action<string> OnClanNameVariation { get; set; }
        int GetGems();
        /// <summary>
        /// useSound defaults to true; pass false explicitly to opt out.
        /// </summary>
        void ChangeGems(int deltaGems, bool useSound = true);
        void ChangeCups(int val);
		void UseTreasure( byte typeId, int deltaGems );

		bool HasTrainedUnits();
		int GetTrainedUnitCount(int id);
		IArmyCampBuilding RemoveUnitFromArmyCamp(int id);
		void AcceptTroopsDonation (int id);
		int GetProfileId();
		void SetDisplayName(string newName);
		string GetDisplayName();
		bool IsAllStoragesFull(ResourceType resource);
		int GetLevel();
		int GetExperience();
		int GetCups();
		/// <summary>
		/// withNotification defaults to true when omitted.
		/// </summary>
		void AddExperience (int count, bool withNotification = true);
		int GetRating();
		void ChangeRaiting(int delta);
		void ChangeHomeProduction(ResourceType type, int newValue);
		void Clear();
		string GetTypeName();
		int GetCurrentLevelIslandHp();
		int GetMana();
		int GetManaOfLevel(int alchemistLevel);
		void LootResource(ResourceType resourceType, int delta);
		int GetLeagueRank();

		int GetUnitLevel(int unitId);
		int GetWeaponLevel(int weaponId);
		int[] GetUnitsLevelMap();

		int[] GetSpellsLevelMap();
		int[] GetWeaponLevelMap();

		int GetIslandLevel();
		void AddUnitLevel(int unitId);
		void AddSpellLevel(int unitId);
		void AddWeaponLevel(int weaponId);
		void AddIslandLevel();

		void SetUnitLevel(int id, int lvl);
		void SetSpellLevel(int id, int lvl);
		void SetWeaponLevel(int id, int lvl);
		void SetIslandLevel(int lvl);

		IUserProfile GetProfile();
		void UseFriendHelp (FriendBoostItem item);
	}
}
