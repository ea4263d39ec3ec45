
/*
 * Controls a PvP battle stream: it starts, reconnects and stops battles and sends start, build,
 * spell, unit, island and smile actions. The placement and spawn sends each carry a useFrame.
 * Update and FixedUpdate are frame hooks for the host to drive.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network.Soket;


using UnityEngine;

namespace ru.albevex.orbix.world.managers {
	public interface IPvpStreamManager {
		void ReconnectBattle(long battleId, bool isFullLoad);
		void StartBattle(BattleType BattleType);
		void StartBattlePvE();
		void SendCreateBuilding (Vector2 pos, int layer, int id, int lvl, int weaponId, int weaponLvl, int useFrame, bool ForEnemy = false);
		void SendUseSpell (Vector2 pos, int id, int lvl, int useFrame, bool ForEnemy = false);
		void SendSpawnUnit (Vector2 pos, int id, int lvl, int useFrame, int count, bool ForEnemy = false);
		void SendSpawnIsland (Vector2 pos, int lvl, int useFrame);
		void SendSpawnSmile (int smileType, bool isEnemy, int useFrame, bool ForEnemy = false);
		void SendStartBattle ();
		void StopBattle ();
		void FixedUpdate ();
		void Update ();
	}
}
