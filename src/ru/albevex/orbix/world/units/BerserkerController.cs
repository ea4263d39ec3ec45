/*
 * A melee ground unit that gains BerserkerBuff at half health or less and loses it once it is
 * above half again, checked on each update. It also alternates two attack sounds by frame parity
 * and uses a fixed three-clip falling death.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BerserkerController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, BaseGroundUnitStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 2;
        }

        public override int GetUnitId()
        {
            return 17;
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

        public override void CustomUpdate()
        {
            base.CustomUpdate();
            //проверка бафа на баронку
            if (HPInPercent <= 0.5f)
            {
                // Example: 100 of 200 HP is 0.5, so the buff is added, and CheckBuff keeps it from
                // being added again on each tick.
                if (!CheckBuff("BerserkerBuff"))
                {
                    AddBuff<BerserkerBuff>();
                }
            }
            else
            {
                // Healing above half removes the buff, so it can be regained after a later drop.
                if (CheckBuff("BerserkerBuff"))
                {
                    StopBuff("BerserkerBuff");
                }
            }
		}
		
		 public override void PlayAttackSound()
        {
            if (Time.frameCount % 2 == 0)
            {
                SoundManager.PlayOnce(SoundTrigger.berserk_attack, true);
            }
            else
                SoundManager.PlayOnce(SoundTrigger.berserk_attack2, true);
        }

        protected override string GetDieSound()
        {
            return SoundTrigger.berserk_death.ToString();
        }
    }
}
