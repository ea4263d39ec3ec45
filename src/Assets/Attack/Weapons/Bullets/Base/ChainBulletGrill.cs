/*
 * On arrival, reports the hit only while the target is attackable and accepted by the weapon's
 * provider; it plays no end effect and never unspawns.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets.Base
{
    public class ChainBulletGrill : BulletBase
    {
        protected override void OnTargetReached()
        {
            if (!target.IsUnvailableForAttack && weapon.TargetProvider.CheckTarget(target))
            {
                onTargetReached.TryCall(target);
            }
        }
    }
}
