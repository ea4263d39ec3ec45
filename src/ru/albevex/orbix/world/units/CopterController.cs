/*
 * An air unit that attacks only ground targets. It has one attack animation and a falling death
 * without rotation, and it fires only when it is almost straight above its target.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class CopterController : BaseAirUnitController<TargetSelectorDistance, EnemiesTargetsOnlyGround, CopterUnitStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        public override int GetUnitId()
        {
            return 5;
        }

        public override float GetIdleAnimationTime()
        {
            return 0.85f;
        }
		
		public override bool CheckAttackDistance()
		{
			var result = base.CheckAttackDistance();
			
			if (result)
			{
                
				var angle1 = UserPlanet.GetAngleByCoords(GetPosition());
                var angle2 = UserPlanet.GetAngleByCoords(CurrentTarget.VulnerabilityCenter);
				// Being in range is not enough: the copter must also be within 3° of the target
				// around the planet centre. DeltaAngle takes the short way, so angles 359 and 2
				// differ by 3 and pass.
				var deltaAngle = Mathf.DeltaAngle(angle1, angle2);


				return Mathf.Abs(deltaAngle) <= 3f;
				
				
			}
			
			return false;
		}

        public override bool IsFalingDeath()
        {
            return true;
        }
        public override bool IsRotateInFalingDeath()
        {
            return false;
        }
    }
}
