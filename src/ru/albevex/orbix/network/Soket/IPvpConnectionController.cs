/*
 * Controls a PvP battle session: battle requests by BattleType or PvE, reconnects, replays, pause
 * and resume, sending raw byte data, and ending. It exposes both sides' planets, names, cups,
 * island and town-hall levels. It also gives the battle id, the seed, per-side damage
 * coefficients, and callbacks for battle start and incoming PvpTact data.
 */
using System;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.pvp.messages.battle.server;

namespace ru.albevex.orbix.network.Soket
{
	public interface IPvpConnectionController
	{
		Action<bool> OnStartBattle { get; set; }

		Action<PvpTact> OnGetData { get; set; }

		bool IsFullReload { get; }

		bool IsBotBattle { get; }

		byte PlayerNum { get; }

		long BattleId { get; }

		int Seed { get; }

		float defDemagePlayerCoef { get; }

		float defDemageEnemyCoef { get; }

		bool IsRecoveryBattle { get; }

		bool IsPlayReplay { get; set; }

		bool IsSendGetReplay { get; }

		Planet PlayerPlanet { get; set; }

		Planet EnemyPlanet { get; }

		void BattleRequest(BattleType BattleType);

		void BattleRequestPvE();

		void BattleReconnect(long battleId, bool isFullLoad);

		/// <summary>
		/// fromEnemy defaults to false.
		/// </summary>
		void SendData(byte[] data, bool fromEnemy = false);

		void Disconnect();

		void SendEndBattle();

		void EndRecoveryBattle();

		int PlayerIslandLvl { get; }

		int EnemyIslandLvl { get; }

		int PlayerTHLVL { get; }

		int EnemyTHLVL { get; }

		int PlayerCups { get; }

		int EnemyCups { get; }

		string PlayerName { get; }

		string EnemyName { get; }

		short[] MiningCamps { get; }

		/// <summary>
		/// IsPlayReplay and IsOutOfSync are the only bool properties here that have a setter.
		/// </summary>
		bool IsOutOfSync { get; set; }

		BattleType BattleType { get; set; }

		void ReplayRequest(long battleId);

		bool IsPauseBattle { get; }

		void PauseBattle();

		void ResumeBattle();

		void Update();
	}
}
