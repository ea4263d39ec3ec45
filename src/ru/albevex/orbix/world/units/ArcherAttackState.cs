/*
 * Archer attack state with a separate attackDelayCooldown that is removed from the cooldown
 * manager on force stop, before the base cleanup runs.
 */
using Assets.Attack.Weapons;
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.settings;

namespace ru.albevex.orbix.world.units
{
    public class ArcherAttackState : BaseUnitAttackWithAimState
    {

        protected ICooldownItem attackDelayCooldown;

        protected override void StartAttackAnim()
        {
            base.StartAttackAnim();
        }

        public override void ForceStop()
        {
            CooldownManager.RemoveCooldown(attackDelayCooldown);
            base.ForceStop();
        }
    }
}
