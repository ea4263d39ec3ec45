/*
 * Runs a ground repair unit that, besides the usual walk, attack, fall and land cycle, scans its
 * surroundings every fifth physics step. FixedUpdate first drops the unit into falling when its
 * island disappears, then counts steps and calls ScanTargets. ScanTargets picks a damaged unit
 * first and a damaged building only when no unit qualifies. Repairer applies the weapon's values
 * to the chosen target, forces MechanicRepairState and sets isRepairer.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class MechanicStateController : BaseUnitStateController
    {
        [IoC.Inject] public ITargetManager TargetManager { protected get; set; }

        /// <summary>
        /// Set once a repair is applied. Only this class can set it and nothing here clears it, so
        /// each controller repairs at most once.
        /// </summary>
        private bool isRepairer;
        /// <summary>
        /// Counts FixedUpdate calls so that scans run on every fifth one.
        /// </summary>
        private int fixedUpdateCounter = 0;

        public MechanicStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<IdleState>();
            this.InitState<DieState>();
            this.InitState<GroundUnitWalkState>();
            this.InitState<BaseUnitAttackState>();
            this.InitState<FallingState>();
            this.InitState<LandState>();
            this.InitState<FreezeState>();
            // MechanicRepairState is registered here so that Repairer can enter it later.
            this.InitState<MechanicRepairState>();

            if (controller.IsAgritTargetAfterStartAttack())
            {
                this.SubscribeAfterStart<IAttackState>(this.SetThisForAttack);
            }
        }

        public override void BarrakInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<IdleState>();
        }

        protected override void OnStateStopped()
        {
            // Falling and landing get their own follow-ups; every other stopped state uses the
            // base dispatch.
            if (this.currentState is IFallingState)
            {
                this.TransitAfterFallingState();
                return;
            }

            if (this.currentState is ILandState)
            {
                this.TransitAfterLandState();
                return;
            }

            base.OnStateStopped();
        }

        protected virtual void TransitAfterLandState()
        {
            this.StartWalkOrIdle();
        }

        protected virtual void TransitAfterFallingState()
        {
            this.EnterState<ILandState>();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (this.GetController<IGroundUnitController>().IsOnIsland)
            {
                // Static, already falling or frozen units stay put even when the island under them
                // is gone.
                if (!this.GetController<IUnitController>().isStatic && !(this.currentState is FallingState) && !this.GetController<IUnitController>().isFreeze && UserPlanet.IsAbsentIslandUnderTheUnit(this.controller.GetPosition()))
                {
                    this.ForceStopCurrentState();
                    this.EnterState<IFallingState>();
                }
            }

            fixedUpdateCounter++;
            // The counter starts at 0 and is incremented first, so scans happen on calls 5, 10, 15
            // and so on, and not while dying, falling or frozen.
            if (fixedUpdateCounter % 5 == 0 && !(this.currentState is DieState) && !(this.currentState is FallingState) && !(this.currentState is FreezeState))
            {
                this.ScanTargets();
            }
        }

        private void ScanTargets()
        {
            // Looks within radius 0.3 on the unit's own side. The unit itself is skipped, and
            // among the other damaged mechanical units the one with the lowest HP percentage wins.
            List<ITargetBase> list = this.TargetManager.GetUnits(this.controller.GetPosition(), 0.3f, true, controller.GetTargetBase().IsEnemy);
            ITargetBase target = null;

            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != controller.GetTargetBase() && list[i] is IUnitController && list[i].HPInPercent < 1)
                    {
                        if ((list[i] as IUnitController).GetUnitData().OwnTag(TagType.Mechanical))
                        {
                            if (target == null || target.HPInPercent > list[i].HPInPercent)
                            {
                                target = list[i];
                            }
                        }
                    }
                }
            }
            if (target != null)
            {
                this.Repairer(target);
            }
            else
            {
                // Only the first building returned is considered. It is skipped when it is a town
                // hall or at full health, and no other building is tried.
                List<ITargetBase> buildings = this.TargetManager.GetBuildings(this.controller.GetPosition(), 0.3f, controller.GetTargetBase().IsEnemy);
                if (buildings != null && buildings.Count > 0)
                {
                    if (!(buildings[0] is ITownHallBuilding) && buildings[0].HPInPercent < 1)
                    {
                        this.Repairer(buildings[0]);
                    }
                }
            }
        }

        private void Repairer(ITargetBase target)
        {
            // Once a repair has happened, later scans that find a target do nothing here.
            if (isRepairer)
            {
                return;
            }

            float HPin = controller.WeaponData.float1;
            float SpeedMultiplier = controller.WeaponData.float3;
            float BuffTime = controller.WeaponData.float2;
            float BufMuliplierDuration = controller.WeaponData.float4;
            // Example: MaxHp 400 with float1 0.25 gives 100, passed to SetDamage as -100. The int
            // cast truncates, so 0.2 of 333 gives 66.
            int HP = (int)(target.MaxHp() * HPin);
            target.SetDamage(-HP);
            // Units receive the speed buff directly and defence buildings through their
            // MainController. Other targets get only the HP change.
            if (target is IUnitController)
            {
                (target as IUnitController).AddBuffSpeedMultiplier(SpeedMultiplier, BuffTime, BufMuliplierDuration);
            }
            else if (target is IDefenseBuilding)
            {
                (target as IDefenseBuilding).MainController.AddBuffSpeedMultiplier(SpeedMultiplier, BuffTime, BufMuliplierDuration);
            }
            // The repair state replaces whatever was running, including a walk or an attack.
            this.ForceStopCurrentState();
            this.EnterState<MechanicRepairState>();
            isRepairer = true;

            SoundManager.PlayOnce(SoundTrigger.mechanic_repair, true);
        }

        public override bool CanStartWalk()
        {
            // On top of the base conditions, walking is blocked while falling or landing.
            return base.CanStartWalk() && this.currentState != this.GetState<IFallingState>() && this.currentState != this.GetState<ILandState>();
        }
    }
}
