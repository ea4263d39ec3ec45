/*
 * An untracked arc like BulletNonTargetParabolic, with a peak height of 300 instead of 400.
 */
using Assets.Attack.Weapons.Bullets.Base;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    public class CatapultParabolic : BulletNonTargetParabolic
    {
        protected override float GetBulletHeight()
        {
            return 300;
        }
    }
}
