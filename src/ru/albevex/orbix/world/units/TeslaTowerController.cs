/*
 * Tesla tower controller with no attack animations, building id 6 and the Tesla_Shot sound; it
 * ignores target-state changes.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class TeslaTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, TeslaStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 0;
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
        /// Empty, so no new search runs when the building's target state changes.
        /// </summary>
        protected override void OnTargetStateChangedAction()
        {
           
        }
    }
}
