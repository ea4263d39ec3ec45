/*
 * Throws a bullet on a ballistic arc toward a tracked target. OnStart measures the ground distance
 * as an arc around the origin and picks a launch angle and horizontal speed. Each update hands the
 * current target position and that speed to BattleHelper.ParabolicTrajectory, together with
 * ManualTargetReached for reporting arrival.
 */
using Assets.Attack.Weapons.Bullets.Base;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    /// Выстрел летит по дуге, на постоянной высоте, примерно туда, пока не долетит.
    /// Отслеживает цель по позиции, и уточняет положение при попадании
    /// 
    /// </summary>
    public class BulletTargetParabolic : IBulletType
    {
        private BulletBase _bulletBase;

        private float _speed;
        private float _angle;
        private Vector3 _startPosition;
        private ITargetBase _target;
        private const float MinDistance = 50f;
        private Vector3 _lastPosition;
        private float _arrowInitialSpeedInPixelsPerSecond = 750;
        private float _gravityInPixelPerSquareSecond = 100;

        private bool isRotate=true;

        /// <summary>
        /// Tracks the target until it is dying, then keeps the last position; z is pinned to the
        /// start depth.
        /// </summary>
        private Vector3 GetPosition()
        {
            if (_target != null && !_target.IsDying)
            {
                _lastPosition = _target.GraphicPosition;
                _lastPosition.z = _startPosition.z;
            }

            return _lastPosition;
        }

     
        public void OnInitialize(BulletBase bulletBase)
        {
            _bulletBase = bulletBase;
            _arrowInitialSpeedInPixelsPerSecond = _bulletBase.weapon.data.BulletSpeed;
        }

        public void OnInitialize(BulletBase bulletBase,float bulletSpeed,bool isRotate = true)
        {
            _bulletBase = bulletBase;
            this.isRotate = isRotate;
            _arrowInitialSpeedInPixelsPerSecond = bulletSpeed;
        }

        public ITargetBase GetTarget()
        {
            return _target;
        }

        public float OnStart(ITargetBase target, Vector3 startPosition)
        {

            _target = target;
            var newTargetPosition = (Vector2)GetPosition();
            this._startPosition = startPosition;
            var origen = (Vector2)this._startPosition;
            float angleBetweenUnitDirections = Utils.SignedAngle(origen, newTargetPosition);

            float averageRange = (newTargetPosition.magnitude + origen.magnitude) * 0.5f;
            // Arc length is the average radius times the angle in radians: radii of 1000 and 1000
            // at 30 degrees give about 524.
            float unwrappedLength = averageRange * Mathf.Abs(angleBetweenUnitDirections) * Mathf.Deg2Rad;

            // v²/g is the longest reach, at 45 degrees; with the defaults 750 and 100 it is 5625.
            float maxRange = _arrowInitialSpeedInPixelsPerSecond * _arrowInitialSpeedInPixelsPerSecond / _gravityInPixelPerSquareSecond;
            if (unwrappedLength >= maxRange)
            {
                // The target is too far for the current speed, so speed is raised to just reach it
                // at 45 degrees. The raised speed stays in the field for later shots of this
                // instance.
                _arrowInitialSpeedInPixelsPerSecond = Mathf.Sqrt(unwrappedLength * _gravityInPixelPerSquareSecond);
                _angle = 45 * Mathf.Deg2Rad;
            }
            else
            {
                // Takes the lower of the two angles from range = v²·sin(2θ)/g: 524 units at 750
                // and 100 gives about 0.047 radians.
                _angle = 0.5f * Mathf.Asin((_gravityInPixelPerSquareSecond * unwrappedLength) / _arrowInitialSpeedInPixelsPerSecond / _arrowInitialSpeedInPixelsPerSecond);
            }

            _speed = _arrowInitialSpeedInPixelsPerSecond * Mathf.Cos(_angle);
            // Returns a fixed 100 rather than a computed time; arrival is left to the
            // ManualTargetReached callback passed in OnUpdate.
            return 100;
        }

        public void OnUpdate(float t)
        {
            BattleHelper.ParabolicTrajectory(
                GetPosition(),
                _bulletBase.Transform,
                isRotate,
                _speed,
                MinDistance,
                _bulletBase.ManualTargetReached);
        }
    }
}
