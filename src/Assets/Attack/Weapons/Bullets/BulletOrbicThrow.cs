/*
 * Reuses the tracking arc flight of BulletTargetParabolic without any changes.
 */
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    public class BulletOrbicThrow : BulletTargetParabolic
    {
        
    }
}
