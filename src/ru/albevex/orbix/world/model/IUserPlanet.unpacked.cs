/*
 * The planet contract. Sectors are addressed by index, id, angle or world position, and islands,
 * underground sectors and the buildings placed in sectors sit on them. Around these are selection,
 * building and island prototypes awaiting confirmation, camp limits by angle, the builder, player
 * and enemy target lists, loot rates and boss loading. CreateFromStructure fills the planet from a
 * server Planet and clan data. It extends IMonoBehaviour, so the Unity object is reachable from
 * the same reference.
 */
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;

using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace ru.albevex.orbix.world.model {
	public interface IUserPlanet : IMonoBehaviour {
		int GetIslandsCount();
		int GetUndergroundSectorsCount();
		void InitUndergroundSource ();
        IProfileManager GetProfileManager();
		PlanetSector GetSectorByWorldPosition(Vector2 worldPosition);
		PlanetSector GetSectorByAngle(float angle);
		PlanetSector GetSector(int index);
		PlanetSector GetSectorById(int id);
		PlanetSector GetIslandById(int id);
		int GetSectorIndex(float angle);
        bool SwapSectorsSequence(IPlanetSector s1, IPlanetSector s2, int direction, bool isTweening = false);
        void SetSelectedSector(float angle);
        /// <summary>
        /// Of the two SetSelectedSector overloads, the angle form returns nothing and this object
        /// form returns a bool, so only selecting by object reports an outcome.
        /// </summary>
        bool SetSelectedSector(ISelectedObj sector);
		void ResetSelection();
		int NormalizeIndex(int index);
		int GetSectorsCount();
		float GetSectorCenterAngle();
		Vector2 GetCenter();
		void SetCenter(Vector2 center);
		void CorrectSectorAngle(IPlanetSector sector, bool isTweening = false, bool isCallEvent = true);
		float GetTransformAngle(Transform sector);
		float GetTransformAngle(Transform sector, int direct);
		IBuilding GetBuilding(BuildingType buildingType);
		/// <summary>
		/// There are three type lookups: by the BuildingType enum, by a System.Type, and by a
		/// generic T constrained to IBuilding. All three return List&lt;IBuilding&gt;, so even the
		/// generic form leaves callers to cast each item to T.
		/// </summary>
		List<IBuilding> GetBuildings(BuildingType buildingType);
		List<IBuilding> GetBuildings(Type buildingType);
		List<IBuilding> GetBuildings<T>() where T : IBuilding;
		int GetBuildingsCount(BuildingType buildingType);
		void BuildCurrentPrototype (IPlanetSector sector);
		void ForceBuildCurrentPrototype (IPlanetSector sector);
		bool IsInPrototype ();
		void DestroyPrototype ();
		void ForceBuildBuilding (IPlanetSector sector, int uniqueId, int level, bool isEnemy);
		void SetCampLimits (int sectorsAvailable, bool withAnimation = false);
		IUndergroundSource GetUndergroundSource(int index);

		float CampAngleL { get; set;}
		float CampAngleR { get; set;}
		IPlanetSector[] GetNeighboringIslands(int index);
		IPlanetSector[] GetNeighboringIslands(int index, int delta);
		IPlanetSector[] GetNeighboringSectors(int index);
		bool IsConnectedIslands(int index1, int index2);
		IPlanetSector[] GetAllIslands ();
		void CheckViewIslands ();
		void CheckViewSectors ();
		bool IsAllSectorsAvailable {get; }
		ISelectedObj SelectedSector { get; }
		void AddBuilding(BuildingType type, IBuilding building);
		PlanetSector GetFreeSectorForBuilding(int buildingId);
		PlanetSector GetFreeSector (bool forEnemy);
		/// <summary>
		/// Returns a byte, so any island id handed out here lies in 0 to 255.
		/// </summary>
		byte GetFirstFreeIslandId ();
		int[] GetSectorsIds(int layer);
		IPlanetSector GetIslandByAngle(float angle);
		IPlanetSector GetIslandByWorldPosition(Vector2 worldPosition);
		void SwapSector (IPlanetSector s1, int index);
		int IslandType {get; }
		void SetNewSourcePositions(byte[] points);
		void TryBuyIsland();
		void TryBuyBuilding();
		bool IsIslandPrototype {get; }
		/// <summary>
		/// When omitted, currAngle defaults to -1.
		/// </summary>
		IslandSector CreateIslandPrototype(float currAngle = -1);
		IslandSector CreateEmptyIsland (GameObject islandParent, float currAngle, int type);
		void DestroyIslandPrototype ();
		void ConfirmNewIsland ();
		void MoveBuilderIntoSector();
		void MoveBuilderFromSector();
		ICore Core { get; }
		IShieldController ShieldController { get; }

		void CreateFromStructure (Planet planet, ClanMemberWraperStructure clan);
		PlanetSector GetIsland (int index);
		PlanetSector GetUndergroundSector (int index);
		int GetBuildingsCount ();
		int GetBuildingsHP ();
		void RemoveBuilding (IBuilding building);
		void KillBuilding (IBuilding building);
		void KillIsland (IPlanetSector island);
		float GetAngleByCoords (Vector2 pos);
		float GetUnitGroundHeightMinHeight();
		float GetUnitGroundHeightMaxHeight();
		float GetSectorArcLengthAtGround();
		List<ITargetBase> GetAllEnemyBuildings();
		List<ITargetBase> GetAllPlayerBuildings();
		List<ITargetBase> GetAllPlayerIslands();
		List<ITargetBase> GetAllEnemyIslands();
		float GetCollectorsLootRate();
		float GetStoragesLootRate ();
		float GetTownHallLootRate ();
		/// <summary>
		/// This overload takes optional isIsland and radDelta; the later overload takes an explicit
		/// height. GetPointByAngle(a) binds here with both defaults. GetPointByAngle(a, 2f) can
		/// only bind to the height overload, because a float does not convert to bool.
		/// </summary>
		Vector2 GetPointByAngle(float angle, bool isIsland = false, float radDelta = 0);
		void UpdateIslands (int islandLevel);
		float GetIslandsRadius ();
		float GetSectorsRadius ();
		bool IsPositionOnIsland(Vector3 pos);
		List<int> GetNearestSectors(int centerSector, int delta);
		void CreateBuilder ();
		void InitBuilderPosition ();
		List<IBuilding> GetAllResourceBuildings ();
		Vector2 GetPointByAngle(float angle, float height);

		List<int> GetNearestSectors(int centerSector);

		bool IsAbsentIslandUnderTheUnit (Vector3 position);
		void LoadBoss(int id);
		void InitTargetType(bool isAttackMode);
		void RegisterIsland (IslandSector island, int index);

		int GetBossId();
		/// <summary>
		/// showArrows and waitOnStart both default to true in these two setters.
		/// </summary>
		void SetLeftDeltaCampLimits(float angle, bool showArrows = true, bool waitOnStart = true);
		void SetRightDeltaCampLimits(float angle, bool showArrows = true, bool waitOnStart = true);
		void SetLeftCampLimit(float angle);
		void SetRightCampLimit(float angle);
	}
}
