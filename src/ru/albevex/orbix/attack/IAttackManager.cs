/*
 * Declares the attack-session manager. Battle begin and end, mana, chest and spell-cooldown
 * callbacks are settable Action properties. It lists available spells and units and gives timers
 * in seconds. It also covers cup results, loot, and mana and chest rewards for destroyed buildings
 * and dead units, along with flags for the kind of battle.
 */
using System;
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.pvp.messages.battle.client;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.attack
{
	public interface IAttackManager
	{
		AttackStateEnum AttackState { get; set; }

		Action OnBattleBegan { get; set; }

		Action OnBattleEnded { get; set; }

		/// <summary>
		/// The callback takes an int then a float; ChangeSpellCasted takes the same spellId and
		/// cooldown pair.
		/// </summary>
		Action<int, float> OnSpellCooldownStart { get; set; }

		Action<int> OnManaCountChanged { get; set; }

		Action<int> OnChestCountChanged { get; set; }

		List<SpellData> GetAvailableSpells();

		List<UnitData> GetAvailableUnits();

		float GetDurationAttackSec();

		bool CanLoadAttackMode();

		/// <summary>
		/// Defeat and win cups are set together in one call and read back separately through the
		/// two getters below.
		/// </summary>
		void SetCupsResult(int defeatCups, int winCups);

		int GetDefeatCups();

		int GetWinCups();

		float GetObservationCountdownSec();

		void AddLootResource(ResourceType type, int addVal, bool isPlayer);

		PvpBattleStatus GetBattleStatus(bool isFinal);

		float GetAttackCountdownSec();

		void ChangeSpellCasted(int spellId, float cooldown);

		void InitBattle();

		int GetCurrentManaCost(SpellData spell);

		void GetManaForBuildingDestroyed();

		void GetChestBuildingDestroyed();

		void GetManaForDeathUnit();

		DefenderUse[] GetUnitsClanCastleDefenderUse();

		bool IsInAttack { get; set; }

		bool IsMissions { get; set; }

		bool IsPVPById { get; set; }

		bool IsPVP { get; set; }

		int BossId { get; set; }

		AttackRandom AttackRandom { get; set; }

		bool IsUseClanCastleUnits { get; set; }

		Action<Vector3> OnBuildingDestroyedWithPos { get; set; }

		Action<Vector3> OnChesDestroyedWithPos { get; set; }

		bool IsBattleEnd { get; set; }

		int GetUnitUniqueId();
	}
}
