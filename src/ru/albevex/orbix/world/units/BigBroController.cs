/*
 * A melee ground unit whose provider offers only buildings as targets. On each update, while its
 * speed multiplier is 1, it looks for a same-side unit tagged Small in its sector and, if it finds
 * one, takes a 3 s speed buff of 2 with attack speed 0.8.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class BigBroController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsOnlyBuildings, BaseGroundUnitStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 2;
        }

        public override int GetUnitId()
        {
            return 3;
        }

        public override float GetIdleAnimationTime()
        {
            return 2.584f;
        }

        public override bool IsFalingDeath()
        {
            return true;
        }

        public override bool IsRotateInFalingDeath()
        {
            return true;
        }

        public override void CustomUpdate()
        {
            base.CustomUpdate();

            // The check runs only at multiplier 1, which keeps the buff from being reapplied on
            // every tick while it runs.
            if (speedMultiplier == 1)
            {
                var units = TargetManager.GetUnitsInSector(GetTargetBase().GetSector().Index, IsEnemy);
                var flag = false;
                foreach (ITargetBase unit in units)
                {
                    // Each listed unit is cast to IUnitController, and the scan stops at the first
                    // Small one.
                    if ((unit as IUnitController).GetUnitData().OwnTag(TagType.Small))
                    {
                        flag = true;
                        break;
                    }
                }

                if(flag)
                {
                    AddBuffSpeedMultiplier(3f, 2f, 0.8f);
                }
            }
        }
    }
}
