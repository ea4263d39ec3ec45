/*
 * Flies a bullet straight toward a target that may keep moving. Each update re-reads the target's
 * graphic position, interpolates from the fixed start toward it and turns to face it. Once the
 * target is unavailable, the last known position is kept.
 */
using Assets.Attack.Weapons.Bullets.Base;

using ru.albevex.orbix.world.model.sectors;
using Assets.Common.Extensions;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    /// Выстрел полетел прямо, в обновляемую позицию. Отслеживает позицию цели, и как только долетел сам, – отключается
    /// </summary>
    public class BulletTargetDirect : IBulletType
    {
        private BulletBase _bulletBase;

        private Vector3 _startPosition;
        private ITargetBase _target;
        private Vector3 _lastPosition;

        /// <summary>
        /// Refreshes the cached position only while the target exists and can be attacked; z is
        /// pinned to the start depth.
        /// </summary>
        private Vector3 GetPosition()
        {
            if (_target != null && !_target.IsUnvailableForAttack)
            {
                _lastPosition = _target.GraphicPosition;
                _lastPosition.z = _startPosition.z;
            }

            return _lastPosition;
        }


        public float OnStart(ITargetBase target, Vector3 startPosition)
        {
            _startPosition = startPosition;
            _target = target;

            // Flight time uses only the distance at launch, so a moving target makes the bullet
            // cover more or less ground in the same time.
            return (GetPosition() - _startPosition).magnitude / _bulletBase.weapon.data.BulletSpeed;
        }

        public void OnUpdate(float t)
        {
            var pos = GetPosition();

            _bulletBase.Transform.position = Vector3.Lerp(_startPosition, pos, t);

            Rotate(pos);
        }

        protected virtual void Rotate(Vector2 targetPos)
        {
            _bulletBase.Transform.LookAtTarget(targetPos);
        }

        public void OnInitialize(BulletBase bulletBase)
        {
            _bulletBase = bulletBase;
        }

    

        public ITargetBase GetTarget()
        {
            return _target;
        }
    }
}
