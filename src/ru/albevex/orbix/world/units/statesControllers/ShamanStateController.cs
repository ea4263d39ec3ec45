/*
 * Runs a ground unit that stops to act on frontier sectors while walking. During a walk off the
 * island layer, FixedUpdate checks whether the sector under the unit is a frontier for its side.
 * If so, it switches to ShamanSectorState, unless an island at that index carries a non-prototype
 * building. When that state stops, OnStateStopped calls AttackTerrainManager.TryGetShamanSector
 * for the sector, logs it and resumes with StartWalkOrIdle.
 */
using System.Xml.Serialization;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class ShamanStateController : BaseGroundUnitStateController
    {
        [IoC.Inject] public IAttackTerrainManager AttackTerrainManager { protected get; set; }

        public ShamanStateController()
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
            this.InitState<VictoryState>();

            // ShamanSectorState is registered in addition to the common ground-unit states.
            this.InitState<ShamanSectorState>();
            if (controller.IsAgritTargetAfterStartAttack())
            {
                this.SubscribeAfterStart<IAttackState>(this.SetThisForAttack);
            }
        }

        protected override void OnStateStopped()
        {
            if (this.currentState is ShamanSectorState)
            {
                // The index is read when the state ends, so it is the sector the unit stands in at
                // that moment.
                int index = this.controller.GetTargetBase().GetSector().Index;
                this.AttackTerrainManager.TryGetShamanSector(index, this.controller.GetTargetBase().IsEnemy);
                TestLogger.AddLog("OnStateStopped", "ShamanSectorState index " + index);

                this.StartWalkOrIdle();
                return;
            }

            base.OnStateStopped();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (this.IsInState<IWalkState>() && this.controller.GetTargetBase().GetLayer() != SectorLayerType.Island)
            {
                int index = this.controller.GetTargetBase().GetSector().Index;
                // An island at the same index with a building that is not a prototype blocks the
                // switch. A missing island, an empty one or a prototype does not.
                PlanetSector island = this.Profiles.CurrentPlanet.GetIsland(index);
                if (island != null)
                {
                    if (island.GetBuilding() != null && !island.IsPrototype)
                    {
                        return;
                    }
                }

                // IsFrontier is checked per side, using the unit's IsEnemy flag.
                if (this.AttackTerrainManager.IsFrontier(index, this.controller.GetTargetBase().IsEnemy))
                {
                    this.ForceStopCurrentState();
                    this.EnterState<ShamanSectorState>();
                }
            }
        }
    }
}
