/*
 * Registry of battle targets split by side: buildings, units and islands for the player and the
 * enemy, plus per-sector unit lists and per-target attacker lists. Range queries take a Vector2
 * center and a range. Units, buildings and islands each have their own call, and one further call
 * covers all targets; strictCheck and getEnemy narrow the results. Barracks space is set, checked
 * and consumed through three separate calls.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.attack
{
	public interface ITargetManager
	{
		List<ITargetBase> GetAllPlayerBuildings();

		List<ITargetBase> GetAllEnemyBuildings();

		byte[] GetHesh();

		Action<Vector3> OnDeathUnitInRangeMedic { get; set; }

		ITargetBase GetTownhallBuilding(bool isEnemy);

		List<ITargetBase> GetEnemyBuildings();

		List<ITargetBase> GetPlayerBuildings();

		List<ITargetBase> GetAllEnemyTargets();

		List<ITargetBase> GetAllPlayerTargets();

		/// <summary>
		/// isPlayerUnit defaults to true, while DestroyBuilding gives the side as isEnemy, which
		/// has the opposite sense.
		/// </summary>
		void DestroyUnit(ITargetBase unit, bool isPlayerUnit = true);

		void DestroyBuilding(ITargetBase building, bool isEnemy);

		void AddBuilding(ITargetBase building);

		int LeftUnits();

		List<ITargetBase> GetAllEnemyUnits();

		List<ITargetBase> GetAllPlayerUnits();

		/// <summary>
		/// AddUnit has two overloads: this one takes an IUnitController alone, and the other takes
		/// a sector index with an ITargetBase and pairs with RemoveUnit.
		/// </summary>
		void AddUnit(IUnitController unit);

		List<IUnitController> GetUnitsById(int id, bool getEnemy);

		bool AllPlayersInIdleState();

		List<ITargetBase> GetAllPlayerIslands();

		List<ITargetBase> GetAllEnemyIslands();

		void AddIsland(ITargetBase island);

		void RemoveIsland(ITargetBase island);

		List<IBattleController> GetAllControllersIntoRange(ITargetBase testTarget, float range);

		List<ITargetBase> GetAllTargetsIntoRange(Vector2 center, float range, bool strictCheck, bool getEnemy);

		void AddUnit(int sector, ITargetBase unit);

		void RemoveUnit(int sector, ITargetBase unit);

		List<ITargetBase> GetUnitsInSector(int sector, bool isEnemy, bool includeBuilding = false);

		void AddAttacker(ITargetBase target, ITargetBase attacker);

		void RemoveAttacker(ITargetBase target, ITargetBase attacker);

		List<ITargetBase> GetAttackers(ITargetBase target);

		void InformAllTargetsAboutStateChanged(ITargetBase target);

		void InformDeathUnit(IUnitController unit);

		List<ITargetBase> GetUnits(Vector2 center, float range, bool strictCheck, bool getEnemy);

		List<ITargetBase> GetBuildings(Vector2 center, float range, bool getEnemy);

		List<ITargetBase> GetIslands(Vector2 center, float range, bool getEnemy);

		void SetMaxBarracksSpace(int count);

		bool ChackBarracksSpace(int count);

		void UseBarracksSpace(int count);

		void CustomUpdate();

		void MoveUnitToTheEnd(ITargetBase unit);
	}
}
