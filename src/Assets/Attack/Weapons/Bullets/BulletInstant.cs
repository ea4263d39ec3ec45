/*
 * Moves a bullet onto its target almost at once. OnStart places it at the start point and fixes
 * the target's vulnerability center at the start depth. The first OnUpdate then jumps the bullet
 * there and reports arrival itself.
 */
using Assets.Attack.Weapons.Bullets.Base;

using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using IoC;

namespace Assets.Attack.Weapons.Bullets
{
    public class BulletInstant : IBulletType
    {
        private BulletBase _bulletBase;

        private Vector3 _targetPosition;
        private ITargetBase target;

        public float OnStart(ITargetBase target, Vector3 startPosition)
        {
            this.target = target;
            _targetPosition = target.VulnerabilityCenter;
            _targetPosition.z = startPosition.z;

            _bulletBase.Transform.position = startPosition;

            // The duration is a tenth of one physics step, so the flight ends on the first update.
            return Time.fixedDeltaTime * 0.1f;
        }

        public void OnUpdate(float t)
        {
            _bulletBase.Transform.position = _targetPosition;
            _bulletBase.ManualTargetReached();
        }

        public void OnInitialize(BulletBase bulletBase)
        {
            _bulletBase = bulletBase;
        }

        public ITargetBase GetTarget()
        {
            return target;
        }
    }
}
