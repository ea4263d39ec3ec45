/*
 * Attack with no random start delay. Its Stop asks the controller to find a target (argument true)
 * and stops the attack animation only when none is found. OnStop is raised in both cases, so the
 * animation keeps running when a next target exists.
 */
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
namespace ru.albevex.orbix.world.units
{
	public class SawTowerAttackState : BaseUnitAttackState
	{
		public SawTowerAttackState() : base() { }

        protected override void Stop()
        {
			if(controller.FindTarget(true) == false)
			{
				StopAttackAnimation();	
				OnStop.TryCall();		
			}
			else
			{
				OnStop.TryCall();		
			}
        }

        protected override float GetRandomDurationStartAttack()
        {
            return 0f;
        }

        public override void ForceStop()
        {
            base.ForceStop();
        }
	}
}
