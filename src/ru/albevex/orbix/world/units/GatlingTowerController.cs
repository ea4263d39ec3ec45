/*
 * Gatling tower controller that targets ground units on its own layer. It uses a looped attack
 * animation, and its PlayAttackSound does nothing.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class GatlingTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsGroundProviderOwnLayer, GatlingTowerStateController>
    {
        /// <summary>
        /// Public flag read in OnDestroy: the Gatling_Shot sound is stopped only when this is true.
        /// </summary>
        public bool isSoundActive;
        
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 5;
        }

        public override bool IsLoopedAttackAnimation()
        {
            return true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // A SoundManager must also be present before Stop is called.
            if (isSoundActive && SoundManager != null)
            {
                SoundManager.Stop(SoundTrigger.Gatling_Shot);
            }
        }

        public override void PlayAttackSound()
        {
         
        }
    }
}
