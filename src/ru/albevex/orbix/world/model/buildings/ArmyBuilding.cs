/*
 * Base for buildings that hold units. Units lists unit type ids, and capacity figures come from
 * ArmyBuildingData for the current, next and last level. Space used is the sum of each unit's
 * BarracksSpace at a given level, and available space is capacity minus that sum.
 */
using UnityEngine;
using ru.albevex.orbix.world.model.sectors;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.attack;
using System.Collections.Generic;
using src.Interfaces;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.effects.NonBaseFX;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.model.buildings
{
	public class ArmyBuilding : Building, IArmyBuilding
	{

		public List<int> Units { get; set; }

		public ArmyBuilding()
		{
		}

		List<int> IArmyBuilding.GetAllUnits()
		{
			List<UnitData> res = GameDataManager.GetAllUnits(GetProfileManager().GetUnitsLevelMap());
			return res.ConvertAll(unitData => unitData.TypeID);
		}

		public int GetTroopsCapacity()
		{
			return GetBuildingData<ArmyBuildingData>().TroopCapacity;
		}

		public int GetNextLevelTroopsCapacity()
		{
			return (GetNextLevelBuildingData() as ArmyBuildingData).TroopCapacity;
		}

		public int GetLastLevelTroopsCapacity()
		{
			return (GetLastLevelBuildingData() as ArmyBuildingData).TroopCapacity;
		}

		/// <summary>
		/// Levels come from the profile manager. For example, units taking 5, 5 and 2 spaces use
		/// 12, leaving 8 of a capacity of 20.
		/// </summary>
		public int GetUsedSpace()
		{
			int res = 0;
			foreach (int unitId in Units)
			{
				int level = GetProfileManager().GetUnitLevel(unitId);
				res += GameDataManager.GetUnit(unitId, level).BarracksSpace;
			}
			return res;
		}

		/// <summary>
		/// unitLevels is indexed by unit id and must cover every id in Units.
		/// </summary>
		public int GetUsedSpace(byte[] unitLevels)
		{
			int res = 0;
			foreach (int unitId in Units)
			{
				byte level = unitLevels[unitId];
				res += GameDataManager.GetUnit(unitId, level).BarracksSpace;
			}
			return res;
		}


		public  int GetAvailableSpace()
		{
			return GetTroopsCapacity() - GetUsedSpace();
		}

		public int GetAvailableSpace(byte[] unitLevels)
		{
			return GetTroopsCapacity() - GetUsedSpace(unitLevels);
		}

		public virtual void AddUnit(int id)
		{
			Units.Add(id);
		}

		/// <summary>
		/// Removes only the first matching id.
		/// </summary>
		public virtual void RemoveUnit(int id)
		{
			Units.Remove(id);
		}

		/// <summary>
		/// True only at exactly zero; a negative value from overfilling returns false.
		/// </summary>
		public bool IsFull()
		{
			return GetAvailableSpace() == 0;
		}
	}

}
