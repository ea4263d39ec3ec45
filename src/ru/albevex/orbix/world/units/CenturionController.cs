/*
 * A melee ground unit with one attack animation, a 2 s idle and a rotating falling death with
 * three named clips. It alternates two attack sounds by the parity of the frame number.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class CenturionController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, BaseGroundUnitStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        public override int GetUnitId()
        {
            return 18;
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
            return new string[] {"falling_transition", "falling", "falling_end"};
        }
		
		public override void PlayAttackSound()
        {
            // Even frames play the first sound and odd frames the second.
            if (Time.frameCount % 2 == 0)
            {
                SoundManager.PlayOnce(SoundTrigger.centurion_attack, true);
            }
            else
                SoundManager.PlayOnce(SoundTrigger.centurion_attack2, true);
        }
    }
}
