/*
 * Shows a shot that appears right at the target: OnStart places the bullet at the target's
 * vulnerability center, keeping the start depth, and nothing moves after that.
 */
using Assets.Attack.Weapons.Bullets.Base;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    ///     Выстрел пришел строго в позицию цели.
    /// </summary>
    public class BulletLine : IBulletType
    {

        private BulletBase _bulletBase;

        public float OnStart(ITargetBase target, Vector3 startPosition)
        {
            var targetPosition = target.VulnerabilityCenter;
            _bulletBase.Transform.position = new Vector3(targetPosition.x, targetPosition.y, startPosition.z);
            // The weapon's attack delay becomes the shot's duration, and OnUpdate leaves the
            // position untouched for that time.
            return _bulletBase.weapon.AttackDelay;
        }

        public void OnUpdate(float t)
        {
        }

        public void OnInitialize(BulletBase bulletBase)
        {
            _bulletBase = bulletBase;
        }

    
        public ITargetBase GetTarget()
        {
            return null;
        }
    }
}
