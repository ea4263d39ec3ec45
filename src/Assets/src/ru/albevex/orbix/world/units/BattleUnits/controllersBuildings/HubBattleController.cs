/*
 * Defense-building controller for a hub. It builds its weapon data from the building's own range
 * and blind spot instead of loading a weapon. Animator setup, weapon creation and the attack sound
 * are all switched off. It reuses the clan-castle state controller with the player target
 * provider, and it drops spawnUnitsCooldown when destroyed.
 */
using ru.albevex.orbix.world.units;
using UnityEngine;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units.statesControllers;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.external.models;


namespace Assets.src.ru.albevex.orbix.world.units.BattleUnits.controllersBuildings
{
    public class HubBattleController : global::ru.albevex.orbix.world.units.BaseDefenseBuildingController<global::ru.albevex.orbix.world.attack.TargetSelectorRangeForBuildings, global::ru.albevex.orbix.world.units.PlayersTargetsProvider, global::ru.albevex.orbix.world.units.statesControllers.ClanCastleStateController>
    {
        protected global::ru.albevex.orbix.world.managers.ICooldownItem spawnUnitsCooldown;
        protected int currentUnitIndex;

        public override void Initialize()
        {
            // Only buildings that implement IBuildingWithRange get fresh weapon data; any other
            // building keeps whatever WeaponData already holds.
            var ranged = building as global::ru.albevex.orbix.world.model.buildings.IBuildingWithRange;

            if (ranged != null)
            {
                WeaponData = new global::ru.albevex.orbix.external.models.WeaponData()
                {
                    AttackRange = ranged.GetAttackRange(),
                    BlindSpot = ranged.GetBlindSpot(),
                    InternalName = "InstantWithoutEffect"
                };
            }

            // Runs after WeaponData is set, because base initialization reads WeaponData.TypeID to
            // set the target priorities.
            base.Initialize();
        }

        protected override void InitAnimatorHelper()
        {
        }

        /// <summary>
        /// Left empty, so no WeaponTemplate or bullet prefab is created for this building.
        /// </summary>
        protected override void InitWeapon()
        {
        }

        public override void PlayAttackSound()
        {
        }
        
        public override int GetAttackAnimationCount()
        {
            return 0;
        }

        protected override int GetDefenseBuildingId()
        {
            // Building id 7, the same value the clan castle controller returns.
            return 7;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Releases spawnUnitsCooldown from the cooldown manager after the base teardown has
            // run.
            CooldownManager.RemoveCooldown(spawnUnitsCooldown);
        }
    }
}
