/*
 * Magnet tower controller that targets only units, never buildings, using the magnet target
 * provider. It plays the Tesla_Shot sound, uses building id 6, and does not react to target-state
 * changes.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class MagnetTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, MagnetTargetsProvider, MagnetTowerStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 6;
        }

        public override void PlayAttackSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Tesla_Shot, true);
        }

        /// <summary>
        /// Empty, so a change in the building's target state starts no new search here.
        /// </summary>
        protected override void OnTargetStateChangedAction()
        {

        }

        public override bool IncludeBuildings()
        {
            return false;
        }

        public override bool IncludeUnits()
        {
            return true;
        }
    }
}
