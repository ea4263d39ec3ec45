/*
 * A target-direct bullet whose Rotate override ignores targetPos and does nothing.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets
{
    public class BulletDirectTeslaTower : BulletTargetDirect
    {
        protected override void Rotate(Vector2 targetPos)
        {
        }
    }
}
