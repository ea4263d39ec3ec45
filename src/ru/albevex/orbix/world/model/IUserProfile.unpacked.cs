/*
 * The stored player profile: name, ids, experience, rating, gems, cups, clan and league fields,
 * level arrays for units, spells and weapons, an island level, resources and star-chest timing. It
 * is filled from a server UserProfileStructure and bound to an IUserPlanet through SetPlanet.
 */
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;

using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.model {
    public interface IUserProfile {

		IProfileManager GetProfileManager();

		IUserPlanet Planet { get; }
		void SetPlanet (IUserPlanet planet);

		void InitFromStructure(UserProfileStructure profile);

		string Name { get; set;}
		string ServerId {get; }
		int ProfileId {get; }
		void ChangePlanet (PlanetType selectType);
		int Experience { get; set;}
		int Rating { get; set;}
		int Gems { get; set;}
		int LoginTime { get; }
		int ClanId { get; set; }
		int Cups { get; set; }

		int[] UnitLevels {get; }
		int[] SpellLevels {get; }
		int[] WeaponLevels {get; }
		int IslandLevel {get; }

		/// <summary>
		/// Unit levels can be set from a byte array or an int array; in the byte form each level
		/// lies in 0 to 255.
		/// </summary>
		void SetUnitLevels(byte[] levels);

		void SetUnitLevels(int[] levels);

		void AddUnitLevel(int unitId);
		void AddSpellLevel (int id);
		void AddWeaponLevel (int id);
		void AddIslandLevel ();

		void SetUnitLevel(int id, int lvl);
		void SetSpellLevel(int id, int lvl);
		void SetWeaponLevel(int id, int lvl);
		void SetIslandLevel(int lvl);


		int LeagueId {get;set;}
		string ClanName {get;set;}
		string ClanIcon {get;set;}
		ResourceMap GetResources();
		int GetResourceValue(ResourceType type);
		void SetResourceValue(ResourceType type, int value);
		string GetSocialNetStringId(int type);
		int Stars {get;set;}
		int StarsToChestLastTime {get;set;}
		int StarsToChestCoolDownInHours {get;set;}
	}
}
