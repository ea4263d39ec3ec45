/*
 * Battle statistics: settable callbacks for damage percent, stars, cups, chest type and awarded
 * gems; read-only results; and write methods that record kills, damage per building and loot.
 */
using System;
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.attack
{
	public interface IBattleStats
	{
		Action<float> OnChangeDamagePercent { get; set; }

		Action<int> OnChangeStars { get; set; }

		Action<int> OnChangeCupsEarned { get; set; }

		Action<int> OnChangeChestTypeId { get; set; }

		Action<int> OnAwardedGems { get; set; }

		bool Victory { get; }

		int Stars { get; }

		int CupsEarned { get; }

		int ChestTypeId { get; }

		ResourceMap ResourcesEarned { get; }

		Dictionary<int, int> ExpendedUnits { get; }

		float DamagePercent { get; }

		bool DidAttackerUseClanBuilding { get; set; }

		bool DidDefenderUseClanBuilding { get; set; }

		List<UnitDrop> DroppedUnits { get; }

		/// <summary>
		/// Names the SpellUse type by its full structures namespace.
		/// </summary>
		List<generated.com.albevex.orbix.messages.structures.SpellUse> SpellUsed { get; }

		void WriteKillBuilding(IBuilding building);

		void WriteBuildingDamage(IBuilding building, float damage);

		void WriteLoot(ResourceType resType, int count);

		/// <summary>
		/// Reports damage as a float per IBuilding instance, the same pairing that
		/// WriteBuildingDamage takes as input.
		/// </summary>
		Dictionary<IBuilding, float> GetBuildingsDamage();

		int GetDamageBuilding();

		int GetKillBuildingsHP();

		int GetStartBuildingsHP();
	}
}
