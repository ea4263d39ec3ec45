/*
 * Flies a bullet in a straight line to where the target was at launch, ignoring later target
 * movement. OnStart snapshots both ends and works out the flight time, and OnUpdate interpolates
 * between them.
 */
using Assets.Attack.Weapons.Bullets.Base;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    ///     Выстрел полетел в позицию цели. Когда долетел, не отслеживает цель.
    /// </summary>
    public class BulletNonTargetDirect : IBulletType
    {

        private BulletBase _bulletBase;

        private Vector3 _startPosition;
        private Vector3 _targetPosition;

        public float OnStart(ITargetBase target, Vector3 startPosition)
        {
            _startPosition = startPosition;

            _targetPosition = target.VulnerabilityCenter;
            _targetPosition.z = _startPosition.z;

            // Flight time is distance over bullet speed, so 300 units at speed 150 gives 2
            // seconds.
            return (_targetPosition - _startPosition).magnitude / _bulletBase.weapon.data.BulletSpeed;
        }

        public void OnUpdate(float t)
        {
            // t is progress from the start (0) to the target (1), and Vector3.Lerp clamps values
            // outside that range.
            _bulletBase.Transform.position = Vector3.Lerp(_startPosition, _targetPosition, t);

            _bulletBase.Transform.LookAtTarget(_targetPosition);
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
