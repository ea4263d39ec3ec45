/*
 * An untracked arc with a lower peak of 200.
 */
using Assets.Attack.Weapons.Bullets.Base;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    public class BulletParabolicTeslaTower : BulletNonTargetParabolic
    {
        protected override float GetBulletHeight()
        {
            return 200;
        }

        /// <summary>
        /// Takes the bullet speed from the caller instead of the weapon data that the base
        /// OnInitialize reads.
        /// </summary>
        public void OnInitialize(BulletBase bulletBase, float bulletSpeed, float attackRange)
        {
            this.bulletBase = bulletBase;
            this.bulletSpeed = bulletSpeed;
        }
    }
}
