/*
 * Archer tower variant that holds several targets at once. FindTarget first removes its attacker
 * registration from every previous target. It then asks the selector for (int)WeaponData.float1
 * targets in its own sector and registers as attacker on each new one. When the building's target
 * state changes, the new list goes to the state controller through ChangeTargets.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.units
{
    public class ArcherTowerMultiController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, ArcherTowerMultiStateController>
    {
        /// <summary>
        /// Replaced as a whole by each FindTarget call; it starts as an empty list once Initialize
        /// has run.
        /// </summary>
        public List<ITargetBase> CurrentTargets { get; protected set; }

        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 0;
        }

        public override void PlayAttackSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Attack_Unit_2, true);
        }

        public override string[] GetFindTargetAnim()
        {
            return new string[] { "walkingtower" };
        }

        public override void Initialize()
        {
            base.Initialize();
            // Set only after base initialization, and FindTarget loops over this list, so
            // FindTarget needs Initialize to have run first.
            CurrentTargets = new List<ITargetBase>();
        }

        public override bool FindTarget(bool isUsePointer = true)
        {
            if (IsDestroyed)
            {
                return false;
            }

            IPlanetSector mySector = GetSector();

            // Unregistering before selection keeps no old target linked to this building as an
            // attacker.
            for (int i = 0; i < CurrentTargets.Count; i++)
            {
                TargetManager.RemoveAttacker(CurrentTargets[i], GetTargetBase());
            }

            // float1 is truncated to an int, so a value of 3.7 asks for 3 targets.
            CurrentTargets = targetSelector.FindTargets(this, mySector, (int)WeaponData.float1);
            
            for (int i = 0; i < CurrentTargets.Count; i++)
            {
                TargetManager.AddAttacker(CurrentTargets[i], GetTargetBase());
            }

            if (isUsePointer)
            {
                PointTarget();
            }

            // True when at least one target was found.
            return CurrentTargets.Count > 0;
        }

        protected override void OnTargetStateChangedAction()
        {
            if (FindTarget(false))
            {

            }

            // The whole list goes to the state controller, whether or not the search found
            // anything.
            stateController.ChangeTargets(CurrentTargets);
        }
    }
}
