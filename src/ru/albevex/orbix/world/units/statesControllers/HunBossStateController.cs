/*
 * Drives a boss unit through patrol, walking, attack, falling, landing and two kinds of jump,
 * choosing the next state each time one stops. OnStateStopped dispatches on the stopped state to
 * the TransitAfter methods, which mostly end in StartWalkOrIdle. That method chases a found
 * target, otherwise walks to a patrol target, otherwise idles. A target on a nearby island starts
 * an island-to-island jump, and a target on another layer type starts a plain jump. FixedUpdate
 * interrupts the current state to drop the boss when its island vanishes and to break off
 * patrolling once a target appears. It also calls AgritTargetsInRange periodically.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class HunBossStateController : BaseUnitStateController
    {
        public HunBossStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            // Battle setup registers the ten states the transitions below may enter. BarrakInit
            // registers only PatrolIdleState.
            this.controller = controller;
            this.InitState<PatrolIdleState>();
            this.InitState<DieState>();
            this.InitState<OnlyLastLayerWalkState>();
            this.InitState<AttackAndAgritState>();
            this.InitState<FallingState>();
            this.InitState<LandState>();
            this.InitState<FreezeState>();
            this.InitState<JampState>();
            this.InitState<JampBetweenTheIslandsState>();
            this.InitState<GroundPatrolWalkState>();
        }

        public override void BarrakInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<PatrolIdleState>();
        }

        protected override void OnStateStopped()
        {
            // No state was running, so the next action is chosen from scratch.
            if (this.currentState == null)
            {
                this.StartWalkOrIdle();
                return;
            }

            // The first matching check decides the next step. Stopped states not matched here go
            // to the base implementation.
            if (this.currentState is GroundPatrolWalkState)
            {
                this.TransitAfterPatrolWalk();
                return;
            }

            if (this.currentState is OnlyLastLayerWalkState)
            {
                this.TransitAfterWalkState();
                return;
            }

            if (this.currentState is JampBetweenTheIslandsState)
            {
                this.EnterState<IIdleState>();
            }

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

            if (this.currentState is IJampState)
            {
                this.TransitAfterJampState();
                return;
            }

            base.OnStateStopped();
        }

        protected override void TransitAfterAttackState()
        {
            // After an attack, the boss jumps across islands toward the next target, walks to it,
            // or idles when FindTarget finds nothing.
            if (this.controller.FindTarget(true))
            {
                if (!this.StartJampBetweenTheIslands(this.controller.CurrentTarget))
                {
                    this.EnterState<IWalkState>();
                }
            }
            else
            {
                this.EnterState<IIdleState>();
            }
        }

        protected virtual void TransitAfterJampState()
        {
            this.TransitAfterPatrolWalk();
        }

        public override void StartWalkOrIdle()
        {
            // Combat targets win over patrol: the boss looks for a patrol target only when
            // FindTarget fails.
            if (this.controller.FindTarget(true))
            {
                if (!this.StartJampBetweenTheIslands(this.controller.CurrentTarget))
                {
                    this.EnterState<IWalkState>();
                }
            }
            else if (this.GetController<IPatrolUnitController>().FindPatrolTarget())
            {
                this.EnterState<GroundPatrolWalkState>();
            }
            else
            {
                this.EnterState<IIdleState>();
            }
        }

        protected virtual void TransitAfterLandState()
        {
            // Landing leads back into the normal choice between target, patrol and idle.
            this.StartWalkOrIdle();
        }

        protected virtual void TransitAfterFallingState()
        {
            // When falling stops, landing follows.
            this.EnterState<ILandState>();
        }

        /// <summary>
        /// Returns true only when both boss and target stand on islands one sector apart.
        /// NormalizeIndex wraps around the planet, so index 0 and the last index count as
        /// neighbours. Example: boss at 5 and target at 7 give 5+1 = 6 = 7-1.
        /// </summary>
        private bool StartJampBetweenTheIslands(ITargetBase target)
        {
            // Both the boss's sector and the target's sector must be islands, and the target must
            // still be attackable.
            if (target != null && !target.IsUnvailableForAttack &&
                this.controller.GetTargetBase().GetSector().GetSectorLayerType() == SectorLayerType.Island &&
                target.GetSector().GetSectorLayerType() == SectorLayerType.Island)
            {
                IPlanetSector on_the_left = this.controller.GetTargetBase().GetSector();
                IPlanetSector on_the_right = target.GetSector();
                int index_of_sector_on_the_left_1 = UserPlanet.NormalizeIndex(on_the_left.Index + 1);
                int index_of_sector_on_the_right_1 = UserPlanet.NormalizeIndex(on_the_left.Index - 1);
                int index_of_sector_on_the_left_2 = UserPlanet.NormalizeIndex(on_the_right.Index + 1);
                int index_of_sector_on_the_right_2 = UserPlanet.NormalizeIndex(on_the_right.Index - 1);

                // The second test covers the other direction: a boss at 5 and a target at 3 give
                // 5-1 = 4 = 3+1. The same sector or adjacent sectors match neither test.
                if (index_of_sector_on_the_left_1 == index_of_sector_on_the_right_2 ||
                    index_of_sector_on_the_right_1 == index_of_sector_on_the_left_2)
                {
                    // Entering the state happens inside this check, so callers treat true as the
                    // transition already made.
                    this.EnterState<JampBetweenTheIslandsState>();
                    return true;
                }
            }

            return false;
        }

        private bool StartJamp(ITargetBase target)
        {
            // A plain jump starts whenever boss and target sit on different layer types, for
            // example a Sector and an Island. No distance is checked.
            if (target != null && !target.IsUnvailableForAttack && this.controller.GetTargetBase().GetSector().GetSectorLayerType() != target.GetSector().GetSectorLayerType())
            {
                this.EnterState<JampState>();
                return true;
            }

            return false;
        }

        protected override void TransitAfterWalkState()
        {
            // After walking, the boss attacks if in range, else jumps if the target is on another
            // layer type, else falls back to ground patrol.
            if (this.CheckAttackRang(this.controller.CurrentTarget))
            {
                this.EnterState<IAttackState>();
                return;
            }

            if (!this.StartJamp(this.controller.CurrentTarget))
            {
                this.EnterState<GroundPatrolWalkState>();
            }
        }

        private bool CheckAttackRang(ITargetBase target)
        {
            IUnitController unitTarget = target as IUnitController;
            // Ground units that are not falling are measured with CheckAttackDistance. Every other
            // target, including buildings, air units and falling units, is measured with
            // CheckMaxAttackRangDistance.
            bool check_fly_and_not_freeze = unitTarget != null && !unitTarget.IsAirUnit() && !unitTarget.IsInState<IFallingState>();

            if (target != null && check_fly_and_not_freeze ? this.controller.CheckAttackDistance(target) : this.controller.CheckMaxAttackRangDistance(target))
            {
                return true;
            }

            return false;
        }

        protected virtual void TransitAfterPatrolWalk()
        {
            // With no combat target, a patrol target on another layer type triggers a jump first.
            if (this.controller.CurrentTarget == null)
            {
                // Requires the controller to be a HunBossController; otherwise the cast throws.
                ITargetBase patrolTarget = ((HunBossController) this.controller).PatrolTarget;

                if (this.StartJamp(patrolTarget))
                {
                    return;
                }
            }

            // A combat target beyond maximum range is approached with the last-layer walk.
            if (this.controller.CurrentTarget != null && !this.controller.CheckMaxAttackRangDistance(this.controller.CurrentTarget))
            {
                this.EnterState<IOnlyLastLayerWalkState>();
                return;
            }

            // Patrolling continues only when a patrol target exists and FindTarget finds nothing.
            // Otherwise StartWalkOrIdle decides.
            if (this.GetController<IPatrolUnitController>().FindPatrolTarget() && !this.controller.FindTarget(true))
            {
                this.EnterState<GroundPatrolWalkState>();
            }
            else
            {
                this.StartWalkOrIdle();
            }
        }

        public override bool CanStartWalk()
        {
            // On top of the base conditions, walking is blocked while falling or landing.
            return base.CanStartWalk() && this.currentState != this.GetState<IFallingState>() && this.currentState != this.GetState<ILandState>();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // An island unit that is not static, not falling, not mid island-jump and not frozen
            // drops into falling as soon as no island lies under its position.
            if (this.GetController<IGroundUnitController>().IsOnIsland)
            {
                if (!this.GetController<IUnitController>().isStatic && !(this.currentState is FallingState))
                {
                    if (!(this.currentState is JampBetweenTheIslandsState)
                        && !this.GetController<IUnitController>().isFreeze && UserPlanet.IsAbsentIslandUnderTheUnit(this.controller.GetPosition()))
                    {
                        this.ForceStopCurrentState();
                        this.EnterState<IFallingState>();
                    }
                }
            }

            // Both periodic checks are skipped during either jump, so no jump is cut short here.
            if (!this.IsInState<JampBetweenTheIslandsState>() && !this.IsInState<JampState>())
            {
                // Every fifth frame a patrolling boss searches for a combat target, and on success
                // switches to the last-layer walk. FindTarget runs only on those frames.
                if (this.IsInState<GroundPatrolWalkState>() && Time.frameCount % 5 == 0 && this.controller.FindTarget(true))
                {
                    this.ForceStopCurrentState();
                    this.EnterState<OnlyLastLayerWalkState>();
                }

                // Every eleventh frame the boss calls AgritTargetsInRange with radius 1.4 around
                // itself. The two frame counts are independent, so on frame 55 both run.
                if (Time.frameCount % 11 == 0)
                {
                    this.controller.AgritTargetsInRange(this.controller.GetPosition(), 1.4f);
                }
            }
        }
    }
}
