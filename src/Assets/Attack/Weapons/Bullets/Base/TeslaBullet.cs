/*
 * Arrival only invokes the callback. ActivateBullet restarts ticking without resetting the elapsed
 * time.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model;

namespace Assets.Attack.Weapons.Bullets.Base
{
    public class TeslaBullet : BulletBase
    {
        protected override void OnTargetReached()
        {
            onTargetReached.TryCall(target);
        }

        public void ActivateBullet()
        {
            isActive = true;
        }
    }
}
