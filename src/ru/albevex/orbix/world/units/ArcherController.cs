/*
 * Ground-unit controller for archer units, with one attack animation, a 2-second idle and a
 * falling death that rotates the body.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;

namespace ru.albevex.orbix.world.units
{
    public class ArcherController : BaseGroundUnitController<TargetSelectorDistanceAirPriority, ArcherTargetsProvider, ArcherStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }
        public override int GetUnitId()
        {
            return 1;
        }

        public override float GetIdleAnimationTime()
        {
            return 2f;
        }

        public override bool IsFalingDeath()
        {
            return true;
        }
        
        public override bool IsRotateInFalingDeath()
        {
            return true;
        }

        public override string[] GetFalingDeathAnimClips()
        {
            // The roll picks only the final clip: a positive value gives falling_end0, and zero or
            // a negative value gives falling_end1. The first two clips are always the same.
            var rand = AttackManager.AttackRandom.Range(-10, 10);
            if (rand > 0)
            {
                return new[] {"falling_transition0", "falling0", "falling_end0"};
            }

            return new[] {"falling_transition0", "falling0", "falling_end1"};
        }

        public override bool IsInTheAir()
        {
            // Counts as airborne while in the falling state, while being pulled by a magnet, or
            // while in a state that combines falling with attacking.
            return stateController.IsFallingState() || isMagnetMoving || stateController.IsInState<IFallingAndAttackState>();
        }

        public override bool IsAgritTargetAfterStartAttack()
        {
            return false;
        }
    }
}
