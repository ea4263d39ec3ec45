/*
 * Tesla grill tower controller matching the tesla tower in id, sound and animations, but using the
 * grill state controller.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class TeslaTowerGrillController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, TeslaGrillStateController>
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
        /// Empty, so target-state changes trigger no new search.
        /// </summary>
        protected override void OnTargetStateChangedAction()
        {

        }
    }
}
