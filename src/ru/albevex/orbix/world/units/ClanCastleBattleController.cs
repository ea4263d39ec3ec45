/*
 * Clan castle defense controller that builds its weapon data from the building's range and blind
 * spot instead of weapon config. Animator setup, weapon creation and the attack sound are switched
 * off. After base initialization it keeps the building as an IClanCastleBuillding, and it releases
 * spawnUnitsCooldown when destroyed.
 */
using ru.albevex.orbix.world.units;
using UnityEngine;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units.statesControllers;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.external.models;


namespace ru.albevex.orbix.world.units
{
    public class ClanCastleBattleController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, ClanCastleStateController>
    {
        private IClanCastleBuillding clanCastleBuillding;
        protected ICooldownItem spawnUnitsCooldown;
        protected int currentUnitIndex;

        public override void Initialize()
        {
            // Buildings without IBuildingWithRange keep the existing WeaponData.
            var ranged = building as IBuildingWithRange;

            if (ranged != null)
            {
                WeaponData = new WeaponData()
                {
                    AttackRange = ranged.GetAttackRange(),
                    BlindSpot = ranged.GetBlindSpot(),
                    InternalName = "InstantWithoutEffect"
                };
            }

            // Base initialization reads WeaponData.TypeID for target priorities, so the data must
            // be built first.
            base.Initialize();
            // Null if the building does not implement IClanCastleBuillding.
            clanCastleBuillding = building as IClanCastleBuillding;
        }

        protected override void InitAnimatorHelper()
        {
        }

        public override void PlayAttackSound()
        {
        }

        protected override void InitWeapon()
        {
        }

        public override int GetAttackAnimationCount()
        {
            return 0;
        }

        protected override int GetDefenseBuildingId()
        {
            // Building id 7, the same value the hub controller returns.
            return 7;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            CooldownManager.RemoveCooldown(spawnUnitsCooldown);
        }
    }
}
