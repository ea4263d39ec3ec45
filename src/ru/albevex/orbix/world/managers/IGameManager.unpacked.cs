/*
 * Declares the game-level controller contract. Init supplies a loader service, a MonoBehaviour
 * host and a game mode. The controller then exposes the current GameState, with a callback on each
 * change, and entry points for connecting, visiting planets, replays, missions, PvP requests and
 * clan-war maps. Planet loading is announced through the OnBeforePlanetLoaded and
 * OnAfterPlanetLoaded callbacks. Update and Sync are plain methods for a host to call.
 */
using UnityEngine;
using System;
using Assets.Loader;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.network.Soket;
using generated.com.albevex.orbix.messages.mission;

namespace ru.albevex.orbix.world.managers {
	public interface IGameManager {
		void Init (ILoaderService loaderService, MonoBehaviour monoBehaviour, GameModeEnum gameMode);
		int GetCurrentTime();
		int GetLoginTime();
		void ChangeState (GameState newState);
		void Reconnect();
		void LoadHome();
		/// <summary>
		/// These callbacks are settable delegate properties, so assigning with = replaces every
		/// handler already attached, while += reads, combines and writes back.
		/// </summary>
		Action<GameState> OnGameStateChanged { get; set;}
		Action OnAfterPlanetLoaded { get; set;}
		Action OnBeforePlanetLoaded { get; set;}
		GameModeEnum CurrentGameMode {get; }
		BattleType PvpType {get; }
		int MissionId {get; }
		bool LoadingInBattle { get; }
		int RenameAct { get; }
		float CurrentTime { get; }
		void Rename(string newName, Action callback);
		void Connect();
		void VisitPlanet(string id);
		void PlayReplay(long battleId);
		GameState GetCurrentState();
		long GetBattleId();
		bool RequestBattlePVP();

		void RequestBattlePVPById (string stringId);

		void RequestStartMission (int missionid);

		void LoadRevengePlanet (int agressorId);

		void GetMissions (Action<GetMissionsResponse> callBack);

		void EnterClanWarsMap ();
		void ExitClanWarsMap ();

		void StartPvP (BattleType BattleType);
		void CreatePlanetPvP();

		void ShowStartLoading (Action cellback);
		/// <summary>
		/// The callback defaults to null, so callers may omit it.
		/// </summary>
		void HideStartLoading (Action cellback = null);

		void PVPBattleReconnect (long battleId, bool isFullLoad);

		void CancelSearchEnemy ();

		void Update ();
		void Sync (DateTime stopTime);
	}
}
