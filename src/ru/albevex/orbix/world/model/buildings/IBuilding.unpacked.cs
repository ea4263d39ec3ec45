/*
 * Defines the building states and the building contract: identity and type, level and next or last
 * level data, HP, costs, chest and terrain shape. It also covers starting, boosting and aborting
 * upgrades, placement in a parent sector, and callbacks for finished actions, moves, death and
 * target-state changes. It extends IMonoBehaviour and ITargetBase, so a building is both a Unity
 * object and a target.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;

using System;

using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings {
	 /// <summary>
	 /// The enum is backed by int with implicit values 0, 1 and 2 in order, so inserting a member
	 /// shifts the numbers of those after it.
	 /// </summary>
	 public enum BuildingState : int {
		 Ready,
		 IsBuilt,
		 IsDestoryed
	}

	public interface IBuilding : IMonoBehaviour, ITargetBase {
		string GetName ();
		int GetId ();
		BuildingState GetState ();
		short GetBuildingTypeId ();
		BuildingType GetBuildingType ();
		int GetLevel ();
		int GetChestId ();
		bool HaveChest ();
		int GetNextTHLevelRequired ();
		string GetDescription ();
		bool IsNextLevelExist ();
		int GetNextLevelBuildTime ();
		ResourceMap GetNextLevelBuildCost ();
		ResourceMap GetBuildingCost ();
		string GetIconName ();
		string GetViewPath ();
		int GetLastLevelHP ();
		int GetLastLevel ();
		int GetHP ();
		int GetNextLevelHP ();
		bool IsMaxLevel ();
		TerrainShape GetTerrainShape ();
		void AbortUpgade ();
		void BoostUpgrade ();
		void BoostAction (int sec);
		void StartUpgrade ();
		void UpdateHP ();
		void SetLevelForEditMode (int lvl);
		void SetChestIdForEditMode (int chestId);
		void InitFromStructure (int uniqueId, int level, IPlanetSector sector);
		void SetPosition (float angle, int radius, Transform parent);
		bool HasPlate ();
		void ChangeSector (IPlanetSector newSector);
		bool TryStartUpgrade ();
		Action<ActiveSectorObject> OnActionFinished { get; set;}
		IPlanetSector ParentSector { get; }
		bool IsDestroyed { get; }
		bool IsMaxUpdateTime { get; set;}
		GameObject View { get; set;}
		Action<IPlanetSector> OnBuildingMoved { get; set;}
		Action OnDie { get; set;}
		Action OnTargetStateChangedAction { get; set;}
		ITargetBase GetTargetBase ();

		int GetCurrentHP();

		/// <summary>
		/// These generic accessors are constrained to BuildingData, so a caller names the derived
		/// data type it expects.
		/// </summary>
		T GetBuildingData<T> () where T : BuildingData;
		T GetNextBuildingData<T>() where T : BuildingData;
		T GetLastBuildingData<T>() where T : BuildingData;

		void PlaySelectSound ();
		void ShowUpgradeTooltip();
		void HideUpgradeTooltip ();
		bool HaveUpgradeTooltip ();
	}
}
