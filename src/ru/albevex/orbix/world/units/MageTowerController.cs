/*
 * Mage tower controller using the range selector and player target provider, with one attack
 * animation, building id 4 and the Attack_Unit_7 sound.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class MageTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, MageTowerStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 4;
        }

        public override void PlayAttackSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Attack_Unit_7, true);
        }
    }
}
