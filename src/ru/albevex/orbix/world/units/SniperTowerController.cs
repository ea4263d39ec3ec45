/*
 * Sniper tower controller that shares the archer tower's setup and id 0, but turns off
 * nearest-target search in its selector.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class SniperTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, BaseDefenseBuildingWithAimStateController>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Set after base initialization, so it overrides whatever the selector held before.
            targetSelector.SearchNearestTarget = false;
        }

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
    }
}
