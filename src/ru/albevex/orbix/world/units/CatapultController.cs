/*
 * A ground unit with distance-based targeting, its own state controller and one attack animation.
 * Its falling death rotates by an angle drawn between 20 and 45 and falls at a third of
 * FallingSpeed instead of the default fifth.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class CatapultController : BaseGroundUnitController<TargetSelectorDistance, EnemiesTargetsForGroundUnits, CatapultStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        public override int GetUnitId()
        {
            return 6;
        }

        public override float GetIdleAnimationTime()
        {
            return 1f;
        }


        public override bool IsFalingDeath()
        {
            return true;
        }
        public override bool IsRotateInFalingDeath()
        {
            return true;
        }
        /// <summary>
        /// This narrows the default rotation range of 30 to 60.
        /// </summary>
        public override float GetAngleInRotateFalingDeath()
        {
            return AttackManager.AttackRandom.Range(20, 45);
        }

        public override float GetFalingDeathSpeed()
        {
            return GetUnitData().FallingSpeed / 3f;
        }
    }
}
