/*
 * Attack whose cooldown lasts the attack-speed time with a tick of fixedDeltaTime. Each shot, on
 * reaching its target, freezes the hit battle controller for the weapon data's float3 duration.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
namespace ru.albevex.orbix.world.units
{
	public class TeslaGrillAttackState : BaseUnitAttackState
	{
		public TeslaGrillAttackState() : base() { }

        protected override void StartCooldown()
        {
            attackCooldown = CooldownManager.AddCooldown(controller.GetAttackSpeed(), null, () => OnAfterAttack(), 0f, Time.fixedDeltaTime);
        }

        protected override void Shoot()
        {
	        weapon.ShootAt(target, controller.View.bulletOut.transform.position, 1, 1, 1, this.onTargetReached);
        }

	    private void onTargetReached()
	    {
		    float stunDuration = weapon.data.float3;
            var targetController = target as IBattleController;
			if(targetController==null)
			{
				// Targets that are not battle controllers themselves are searched for one among
				// their transform's children; if none is found, no freeze happens.
				targetController = target.Transform.GetComponentInChildren<IBattleController>();
			}
            if (targetController != null)
            {
                targetController.Freeze(stunDuration);
            }
        }
	}
}
