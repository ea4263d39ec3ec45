/*
 * Registry of Unity prefab GameObjects. The Init methods take arrays of UniquePrefab,
 * BuldingPrefabs or GameObject, or a single GameObject for one-off prefabs. The Get methods return
 * a prefab by id, by uniqueId and level, by name or by generic type. Most categories have a
 * matching Init and Get pair, and spells, buffs, bullets and the mission planet have their own
 * pairs further down.
 */
using ru.albevex.orbix.world.data;
using UnityEngine;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.common{
	public interface IGamePrefabManager{
		void InitPlatesPrefabs ( UniquePrefab[] platesPrefabs );
		void InitCoversPrefabs ( UniquePrefab[] settsPrefabs );
		void InitBuildingsPrefabs ( BuldingPrefabs[] buildingsPrefabs );
		void InitBuildingChest (GameObject buildingsPrefabs);
		void InitSectorsPrefabs ( UniquePrefab[] sectorsPrefabs );
		void InitSectorShiftsPrefabs ( UniquePrefab[] sectorsPrefabs );
		void InitUndergroundSectorsPrefabs ( UniquePrefab[] sectorsPrefabs );
		void InitIslandsPrefabs ( UniquePrefab[] islandssPrefabs );
		void InitObstaclesPrefabs (UniquePrefab[] obstaclesPrefabs);
		void IniFrontDecor (UniquePrefab[] frontDecorPrefub);
		void IniBacktDecor (UniquePrefab[] backDecorPrefub);
		void InitShapesPrefabs (UniquePrefab[] shapesPrefabs);
		void InitUnitsPrefabs (UniquePrefab[] shapesPregabs);
		void InitOtherDecorPrefabs (UniquePrefab[] decorPregabs);
		void InitConstructionYardPrefab (GameObject prefab); 
		void InitEffectsPrefabs (GameObject[] effectPrefabs); 
		void InitBuildingHints (GameObject[] buildingHints);
		/// <summary>
		/// Building prefabs are looked up by uniqueId and level, unlike the single-id lookups
		/// below.
		/// </summary>
		GameObject GetBuilding (int uniqueId, int level);
		GameObject GetBuildingChest ();
		GameObject GetSector (int id);
		GameObject GetSectorShift (int id);
		GameObject GetUndergroundSector (int id);
		GameObject GetIsland (int id);
		GameObject GetPlate (int id);
		/// <summary>
		/// Covers are indexed by town hall level rather than by an id.
		/// </summary>
		GameObject GetCover (int thLvl);
		GameObject GetObstacle (int id);
		GameObject GetFrontDecor (int id);
		GameObject GetBackDecor (int id);
		GameObject GetShape (int id);
		GameObject GetUnit (int id);
		GameObject GetOtherDecor (int id);
		GameObject GetConstructionYard ();
		/// <summary>
		/// Effects are chosen by type parameter with no constraint on T, while GetBuff requires
		/// BuffBase.
		/// </summary>
		GameObject GetEffect<T> ();
		GameObject GetBuildingHint (int id);
		GameObject GetSpell (int id);
		void InitSpells (UniquePrefab[] spellsPrefabs);
		void InitBuffsPrefabs (GameObject[] buffsPrefabs);
		GameObject GetBuff<T> () where T : BuffBase;
		void InitBulletsAllPrefabs (GameObject[] bullets);
		/// <summary>
		/// Bullets are the only category looked up by string name.
		/// </summary>
		GameObject GetBullet (string name);
		void InitMissionPalnet (GameObject missionPlanet);
		GameObject GetMissionPalnet ();
	}
}
