/*
 * Tracks terrain sectors by int index for the player and the enemy. It answers ownership, build
 * and frontier questions for each side. One IsPlayerTerrain overload tests a world position
 * instead, and its showLock defaults to true.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.attack
{
	public interface IAttackTerrainManager
	{
		int playerIndex { get; }

		int enemyIndex { get; }

		void InitPlayerAndEnemyIndex(bool first);

		void AddEnemyTerrain(int index);

		void AddPlayerTerrain(int index);

		void GrowthImidiatly(int index, bool isEnemy);

		bool IsPlayerTerrain(UnityEngine.Vector2 worldPos, bool showLock = true);

		bool IsPlayerTerrain(int index);

		bool IsEnemyTerrain(int index);

		void InitBattle();

		void AddBuilding(int index, bool isEnemy);

		void OnDestroyBuilding(int sectorIndex);

		bool CanBuild(int index, bool isEnemy);

		bool IsFrontier(int index, bool isEnemy);

		void TryGetShamanSector(int index, bool isEnemy);

		int GetHesh();

		List<int> GetAllEnemyIndex();
	}
}
