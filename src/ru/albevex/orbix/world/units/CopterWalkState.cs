/*
 * Sets a helicopter's hover height above its target, spreading each group of 15 units between 97%
 * and 99% of the target radius (unit 7 gets 98%).
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
   
	public class CopterWalkState : AirUnitWalkState
	{
		protected override void InitHeightAboveTarget()
		{
			heightAboveTarget = controller.GetAttackRange() + target.VulnerabilityRadius*Mathf.Lerp(0.97f, 0.99f, (currentUnitNumber%15)/14f);
			heightAboveTarget *= target.IsDynamic ? 0.8f : 1f;	// Чтобы при атаке движущихся целей вертолёты снижались
		}
	}
}
