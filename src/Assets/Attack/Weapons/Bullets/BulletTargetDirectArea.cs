/*
 * The same straight tracking flight as BulletTargetDirect, but it aims at the target's
 * vulnerability center. The private GetTarget returns that aim point, while the interface
 * GetTarget returns null, so callers going through IBulletType get no target.
 */
using Assets.Attack.Weapons.Bullets.Base;

using ru.albevex.orbix.world.model.sectors;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    /// Выстрел полетел прямо, в обновляемую позицию. Отслеживает позицию цели, и как только долетел сам, – отключается
    /// </summary>
    public class BulletTargetDirectArea : IBulletType
    {
        private BulletBase _bulletBase;

        private Vector3 _startPosition;
        private ITargetBase _target;
        private Vector3 _lastPosition;
        [Inject]
        public IProfiles Profiles { private get; set; }
        [Inject]
        public IAttackManager AttackManager { private get; set; }

        /// <summary>
        /// Caches the last attackable aim point so the bullet keeps a destination after the target
        /// becomes unavailable; z stays at the start depth.
        /// </summary>
        private Vector3 GetPosition()
        {
            if (_target != null && !_target.IsUnvailableForAttack)
            {
                _lastPosition = _target.VulnerabilityCenter;
                _lastPosition.z = _startPosition.z;
            }
            return _lastPosition;
        }

        private Vector3 GetTarget()
        {
            var pos = GetPosition();

            return pos;
        }


        public float OnStart(ITargetBase target, Vector3 startPosition)
        {
            _startPosition = startPosition;
            _target = target;
            // This line reads the injected Profiles, so injection must happen before OnStart.
            var splashRadius = _bulletBase.weapon.data.SplashRadius * Profiles.CurrentPlanet.GetSectorArcLengthAtGround();
            // Flight time is fixed at launch as distance divided by bullet speed.
            return (GetTarget() - _startPosition).magnitude / _bulletBase.weapon.data.BulletSpeed;
        }

        public void OnUpdate(float t)
        {
            var pos = GetTarget();

            _bulletBase.Transform.position = Vector3.Lerp(_startPosition, pos, t);

            _bulletBase.Transform.LookAtTarget(pos);
        }

        public void OnInitialize(BulletBase bulletBase)
        {
            _bulletBase = bulletBase;
        }

        /// <summary>
        /// This is the explicit interface member, separate from the private position getter of the
        /// same name.
        /// </summary>
        ITargetBase IBulletType.GetTarget()
        {
            return null;
        }
    }
}
