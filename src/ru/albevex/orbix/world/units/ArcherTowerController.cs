/*
 * Archer tower controller using the range selector, the player target provider and an aiming state
 * controller. It has one attack animation, plays the Attack_Unit_2 sound and uses the walkingtower
 * clip while searching for targets.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class ArcherTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsProvider, BaseDefenseBuildingWithAimStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            // Building id 0, the same value returned by the multi-target archer tower and the
            // sniper tower.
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
