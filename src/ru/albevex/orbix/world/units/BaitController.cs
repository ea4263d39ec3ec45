/*
 * Ground-unit controller for a bait unit that never attacks. FindTarget always returns false, it
 * has no attack animations and it uses unit id -2. Speed buffs are ignored because
 * AddBuffSpeedMultiplier is empty.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class BaitController : BaseGroundUnitController<TargetSelectorRepairer, RepairerBuildingsProvider, BaitStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 0;
        }

        public override int GetUnitId()
        {
            return -2;
        }

        public override float GetIdleAnimationTime()
        {
            return 2f;
        }

        public override bool FindTarget(bool isUsePointer = true)
        {
            return false;
        }

        public override void AddBuffSpeedMultiplier(float duration, float value, float attackSpeedMultiplicator = 1)
        { }
    }
}
