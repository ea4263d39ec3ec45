/*
 * Stone mortar controller that matches the mortar tower in targets, id, sound and search clip, but
 * uses its own stone state controller.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class MortarTowerStoneController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsGroundProvider, MortairStoneStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        protected override int GetDefenseBuildingId()
        {
            return 1;
        }

        public override void PlayAttackSound()
        {
            SoundManager.PlayOnce(SoundTrigger.Mortar_Shot, true);
        }

        public override string[] GetFindTargetAnim()
        {
            return new string[] { "mortair_rotate_legacy" };
        }
    }
}
