/*
 * Saw tower controller that targets ground units with a looped attack animation and building id 2.
 * Its sound methods only test SoundManager and play nothing.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class SawTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsGroundProvider, SawTowerStateController>
    {
        public bool isSoundActive;

        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 2;
        }
        
        public override bool IsLoopedAttackAnimation()
        {
            return true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (SoundManager != null)
            {
            }
        }

        public override void PlayAttackSound()
        {
            if (SoundManager != null)
            {
            }
        }
    }
}
