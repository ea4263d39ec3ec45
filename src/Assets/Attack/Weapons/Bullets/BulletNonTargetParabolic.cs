/*
 * Flies a bullet along an arc to where the target stood at launch, with no tracking. OnStart
 * builds a frame with its center at the chord's midpoint, one axis along the chord and one
 * pointing outward, and stores it in planet local space. OnUpdate evaluates a parabola in that
 * frame and maps it back to world space on each step. Peak height and range come from virtual
 * hooks that subclasses override.
 */
using Assets.Attack.Weapons.Bullets.Base;
using IoC;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    /// <summary>
    ///     Выстрел летит по дуге, и находится какое-то время в воздухе.
    ///     Цель не выбирается, будет лететь до условленной позиции и дизактивирует себя, даже если юниты из зоны поражения рассеются
    ///     Может падать намного дальше, чем была отдана команда.
    ///     Например, LasagnaGun
    /// </summary>
    public class BulletNonTargetParabolic : IBulletType
    {
        protected BulletBase bulletBase;

        private Vector3 startPosition;
        protected Vector3 targetPosition;

        private float offsetY;
        private Vector3 center;
        private float distance;
        private float targetHeight;
        private Vector4 bx;
        private Vector4 by;

        private const float MinDistance = 5;

        protected float bulletSpeed;
        [Inject]
        public IProfiles Profiles { protected get; set; }

        protected virtual float GetAttackRange()
        {
            return this.bulletBase.weapon.AttackRange;
        }

        protected virtual float GetBulletHeight()
        {
            return 400;
        }

        public virtual float OnStart(ITargetBase target, Vector3 startPosition)
        {
            // Base lift above both ends is half the spread between the planet's highest and lowest
            // unit ground heights.
            offsetY = (Profiles.CurrentPlanet.GetUnitGroundHeightMaxHeight() - Profiles.CurrentPlanet.GetUnitGroundHeightMinHeight()) / 2;

            bulletBase.Transform.position = startPosition;
            this.startPosition = startPosition;
            targetPosition = target.GraphicPosition;
            targetPosition.z = this.startPosition.z;

            center = (targetPosition + this.startPosition) / 2f;
            distance = (targetPosition - this.startPosition).magnitude;
            // The peak grows with distance relative to attack range: height 400, range 200 and
            // distance 100 give a peak of 200.
            targetHeight = GetBulletHeight() * (distance / GetAttackRange());

            // The chord axis points from the target toward the start and the outward axis runs
            // through the midpoint. Both are kept in planet local space so that each update
            // follows the planet's current transform.
            bx = (Profiles.CurrentPlanet.transform.worldToLocalMatrix * (this.startPosition - targetPosition) / distance).normalized;
            by = (Profiles.CurrentPlanet.transform.worldToLocalMatrix * center.normalized).normalized;
            center = Profiles.CurrentPlanet.transform.worldToLocalMatrix * center;

            return distance / bulletSpeed;
        }


        public virtual void OnUpdate(float t)
        {
            // Maps progress to s = 0.5 - t. At t = 0, s = 0.5 gives the start end of the chord at
            // height offsetY. At t = 0.5 the bullet is at the midpoint at full peak, and at t = 1
            // it is at the target end.
            t = -1 * (t - 0.5f);
            var localZ = t * distance;
            var localY = -4 * targetHeight * t * t + targetHeight + offsetY;
            var x = Profiles.CurrentPlanet.transform.localToWorldMatrix * bx;
            var y = Profiles.CurrentPlanet.transform.localToWorldMatrix * by;
            var c = Profiles.CurrentPlanet.transform.localToWorldMatrix * center;
            bulletBase.Transform.position = c + localZ * x + localY * y;
        }

        public void OnInitialize(BulletBase bulletBase)
        {
            this.bulletBase = bulletBase;
            bulletSpeed = bulletBase.weapon.data.BulletSpeed;
        }

    
        public ITargetBase GetTarget()
        {
            return null;
        }
    }
}
