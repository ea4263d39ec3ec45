/*
 * Base for ground units that also patrol. After base initialization it creates a patrol-buildings
 * selector and a boss patrol provider, ties the provider to this unit and the selector to the
 * provider, and injects both. FindPatrolTarget stores the selector's result in PatrolTarget and
 * reports whether one was found.
 */
using System;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public abstract class PatrolUnitController<T, T1, T2> : BaseGroundUnitController<T, T1, T2>, IPatrolUnitController where T : ITargetSelector where T1 : ITargetProvider where T2 : statesControllers.IStateController
    {
        protected TargetSelectorPatrolBuildings patrolTargetSelector;
        protected BossPatrolProvider patrolTargetProvider;

        public ITargetBase PatrolTarget { get; protected set; }

        public override void Initialize()
        {
            base.Initialize();
            // Created through Activator rather than the generic T arguments, so patrol selection
            // is separate from normal targeting.
            patrolTargetSelector = Activator.CreateInstance<TargetSelectorPatrolBuildings>();
            patrolTargetProvider = Activator.CreateInstance<BossPatrolProvider>();
            patrolTargetProvider.SetCurrentUnit(this);
            patrolTargetSelector.SetTargetProvider(patrolTargetProvider);
            Container.Inject(patrolTargetSelector);
            // Both objects are injected after wiring, so they must not be used before Initialize.
            Container.Inject(patrolTargetProvider);
        }

        public virtual bool FindPatrolTarget()
        {
            // Searches in this unit's current sector; PatrolTarget becomes null when nothing is
            // found.
            PatrolTarget = patrolTargetSelector.FindTarget(this, GetSector(), true, true);

            return PatrolTarget != null;
        }
    }
}
