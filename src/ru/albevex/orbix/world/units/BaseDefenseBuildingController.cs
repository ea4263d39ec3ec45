/*
 * Shared base for defense-building controllers bound to a building model through SetBuilding.
 * Initialize hooks the building's die and target-state events and runs the battle base. It then
 * sets up the view with the building's enemy flag and sets target priorities from the weapon type.
 * Ranges are converted from sector units to world length using the arc length at ground level.
 * Island buildings get an extra bonus against non-air targets on the Sector layer. Distance and
 * blind-spot checks measure air units between graphic positions, and everything else from the
 * target's vulnerability center to the building's.
 */
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// T selects targets, T1 supplies candidates, and T2 drives the state machine; concrete towers
    /// pick these through the generic arguments.
    /// </summary>
    public abstract class BaseDefenseBuildingController<T, T1, T2> : BaseBattleController<T, T1, T2>, IDefenseBuildingController where T : ITargetSelector where T1 : ITargetProvider where T2 : IStateController
    {
        [IoC.Inject]
        public IGamePrefabManager GamePrefabManager { protected get; set; }

        [IoC.Inject]
        public IPvpBotManager PvpBotManager { protected get; set; }

        [IoC.Inject]
        public ITutorialController TutorialController { protected get; set; }

        /// <summary>
        /// Set by SetBuilding; it is the target base and position source for the whole controller.
        /// </summary>
        protected IBuilding building;
        protected DefenseBuildingData data;

        protected abstract int GetDefenseBuildingId();

        public override void Initialize()
        {
            // SetBuilding must have been called before Initialize, because the events are
            // subscribed through building here.
            building.OnDie += OnDie;
            building.OnTargetStateChangedAction += OnTargetStateChangedAction;
            base.Initialize();
            if (building != null && View != null)
            {
                View.InitView(building.IsEnemy,false);
            }

            // Priorities come from WeaponData.TypeID, so WeaponData must be in place before
            // Initialize; the selector then receives them.
            SetPriorityTargets(WeaponData.TypeID);
            targetSelector.SetTargetPriority(priorityTargets);
        }
        
        protected virtual void OnTargetStateChangedAction()
        {
            // Searches again without pointing at the target, then hands the result to the state
            // controller, which may be null.
            if (FindTarget(false))
            {

            }

            stateController.ChangeTarget(CurrentTarget);
        }

        /// <summary>
        /// When the building dies, this building's attacker registration is removed from its
        /// current target.
        /// </summary>
        private void OnDie()
        {
            if (CurrentTarget != null)
            {
                TargetManager.RemoveAttacker(CurrentTarget, GetTargetBase());
            }
        }

        /// <summary>
        /// Empty: a building has no act step.
        /// </summary>
        public override void Act(bool isForceSpawn, bool isOnGround)
        { }

        public override ITargetBase GetTargetBase()
        {
            return building;
        }

        public override float GetAttackRange(ITargetBase target = null)
        {
            // Range is given in sector units. For example, AttackRange 3, arc length 100 and
            // multiplier 1 give 300.
            var weaponRange = WeaponData.AttackRange * UserPlanet.GetSectorArcLengthAtGround() * attackRangeMultiplier;
            // With the island bonus and AttackRangeBonusOnIsland 0.5, the 300 becomes 300 × 1.5 =
            // 450.
            if (target != null && IsAddRangeBonus(target))
            {
                return weaponRange * (1 + GetAttackRangeBonus());
            }

            return weaponRange;
        }

        public bool IsAddRangeBonus(ITargetBase target)
        {
            // The bonus applies only when this building is on the Island layer and the target is a
            // non-air target on the Sector layer.
            return GetTargetBase().GetLayer() == SectorLayerType.Island
                   && target.GetLayer() == SectorLayerType.Sector
                   && !(target is IAirUnitController);
        }

        public override float GetAttackSpeed()
        {
            return WeaponData.AttackSpeed * attackSpeedMultiplicator;
        }

        public override int GetAttackDamage()
        {
            // Damage is rounded with Mathf.RoundToInt, so 12.5 becomes 12 and 13.5 becomes 14
            // (halves round to even).
            return Mathf.RoundToInt((float)WeaponData.AttackDamage);
        }

        public override float GetBlindSpot()
        {
            // Uses the same sector-to-length scale as the range, but with no multiplier or bonus.
            return WeaponData.BlindSpot * UserPlanet.GetSectorArcLengthAtGround();
        }

        public float GetAttackRangeBonus()
        {
            return WeaponData.AttackRangeBonusOnIsland;
        }

        protected override void InitWeapon()
        {
            // Own buildings get damage 10000 on a PvP planet while the tutorial is active and
            // training is still available.
            if (building.IsEnemy == false && TutorialController.IsActive && PvpBotManager.CountAvailableTraining() != 0 && Profiles.IsPvpPlanet()) {

	            // The damage change is made on the result of Copy, not on the reference held
	            // before.
	            WeaponData = WeaponData.Copy();
                WeaponData.AttackDamage = 10000;
            }

            // The bullet prefab is looked up by WeaponData.InternalName; the target provider and
            // this controller are passed to the weapon.
            weapon = new WeaponTemplate(GamePrefabManager.GetBullet(WeaponData.InternalName), WeaponData, targetProvider, this);

            // Dependencies are injected into the weapon right after it is created.
            Container.Inject(weapon);
        }

        public void SetBuilding(IBuilding building)
        {
            this.building = building;
        }

        public override Vector3 GetPosition()
        {
            // Position is the building's vulnerability center, not a transform.
            return building.VulnerabilityCenter;
        }

        public override bool CheckAttackDistance(ITargetBase target)
        {
            if (target is IUnitController)
            {
                // Air units are measured graphic to graphic. Ground units and non-unit targets are
                // measured from the vulnerability center to this building's position.
                return (target as IUnitController).IsAirUnit()
                    ? base.CheckAttackDistance(target, target.GraphicPosition, GetTargetBase().GraphicPosition, 0.1f)
                    : base.CheckAttackDistance(target, target.VulnerabilityCenter, GetPosition(), 0.1f);
            }
            
            return base.CheckAttackDistance(target, target.VulnerabilityCenter, GetPosition(), 0.1f);
        }

        public override bool CheckBlindSpot(ITargetBase target)
        {
            if ((target is IUnitController))
            {
                // Uses the same position pairs as CheckAttackDistance, applied to the blind-spot
                // test.
                return (target as IUnitController).IsAirUnit()
                    ? base.CheckBlindDistance(target, target.GraphicPosition, GetTargetBase().GraphicPosition)
                    : base.CheckBlindDistance(target, target.VulnerabilityCenter, GetPosition());
            }
            return base.CheckBlindDistance(target, target.VulnerabilityCenter, GetPosition());
        }

        protected override void PointTarget()
        {
        }

        public bool IsUnvailableForAttack
        {
            // Forwards the flag of the building model.
            get { return this.GetTargetBase().IsUnvailableForAttack; }
        }
        private void OnDrawGizmos()
        {
            // Editor gizmos: attack range in red, vulnerability radius in green, blind spot in
            // blue.
            AlbevexHelper.DrawCircle(GetTargetBase().GraphicPosition, GetAttackRange(), Color.red, 10f);
            AlbevexHelper.DrawCircle(GetTargetBase().GraphicPosition, building.VulnerabilityRadius, Color.green, 10f);
            AlbevexHelper.DrawCircle(GetTargetBase().GraphicPosition, GetBlindSpot(), Color.blue, 10f);
        }

        public override void Freeze(float cooldown)
        {
            base.Freeze(cooldown);
        }

        public bool IsTryChangeTargetInAttackState()
        {
            return true;
        }

        public bool CheckIdle()
        {
            // Idle means either the idle state or the target-search state.
            return stateController.IsIdleState() || stateController.IsInState<FindTargetState>();
        }

        public override void AddBuffSpeedMultiplier(float duration, float value, float attackSpeedMultiplicator = 1)
        {
            base.AddBuffSpeedMultiplier(duration, value, attackSpeedMultiplicator);
            // Shows a speed icon 200 units up along the view's up axis; it lasts one second longer
            // than the buff.
            var effect = EffectFactory.CreateEffectFromPool<SpellSpeedMiniIconEffect>(View.gameObject);
            effect.transform.position = new Vector3(View.transform.position.x, View.transform.position.y, View.transform.position.z) +
                                            View.transform.up * 200;
            effect.Init(duration + 1);
            effect.Play();
        }
    }
}
