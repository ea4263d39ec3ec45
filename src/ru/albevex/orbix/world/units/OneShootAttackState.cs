/*
 * Attack state that begins with no random delay and stops after a single attack.
 */
using UnityEngine;
namespace ru.albevex.orbix.world.units
{
	public class OneShootAttackState : BaseUnitAttackState
	{
		public OneShootAttackState() : base() { }


        protected override void OnAfterAttack()
        {
			Stop();
        }

        protected override float GetRandomDurationStartAttack()
        {
            return 0;
        }
	}
}
