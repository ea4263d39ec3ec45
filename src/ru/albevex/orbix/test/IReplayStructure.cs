/*
 * Holds one recorded battle: integer header values such as TestId, Seed, PvpPalyerCount and the HP
 * totals, the defender planet, the attacker profile and lists of saved actions. Each Add method
 * takes one Save* record, and the matching Get method returns that same type as an array.
 * SetPvpUser takes a List but GetPvpUser returns an array, and IsPvp is an int rather than a bool.
 */
using UnityEngine;
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;

namespace ru.albevex.orbix.test{
	public interface IReplayStructure{


		int TestId{ get; set; }
		int DamageBuildingsHP{ get; set; }
		int IsPvp{ get; set; }

		int StartBuildingsHP{ get; set; }

		int FrameEndButtle{ get; set; }

		UserProfileStructure GetDefenderPlanet ();
		SimpleProfileStructure GetAttackerProfile ();
		void SetDefenderPlanet (UserProfileStructure planet);
		void AddGenerator (SaveAddGenerator saveAddGenerator);
		void AddBuildIsland (SaveBuildIsland saveBuildIsland);
		void AddBuildDefenceBuilding (SaveBuildDefenceBuilding saveBuildDefenceBuilding);
		void AddUnitDrops (SaveUnitDrop saveUnitDrop);
		void AddSpellUses (SaveSpellUse saveSpellUse);
		void SetPvpUser (List<SavePvpUser> pvpUser);
		void Save ();
		int LeftUnits { get; set; }

		int Seed{ get; set; }
		int PvpPalyerCount { get; set; }

		SavePvpUser[] GetPvpUser ();
		SaveAddGenerator[] GetAddGenerator ();
		SaveBuildIsland[] GetBuildIsland ();
		SaveBuildDefenceBuilding[] GetBuildDefenceBuilding ();
		SaveUnitDrop[] GetUnitDrop ();
		SaveSpellUse[] GetSpellUse ();

	}
}
