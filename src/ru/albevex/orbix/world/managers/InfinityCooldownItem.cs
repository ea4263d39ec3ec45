/*
 * A cooldown item whose ChackEnd always returns false, so the end check never reports completion,
 * while all constructor arguments pass unchanged to CooldownItem.
 */
using IoC;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class InfinityCooldownItem : CooldownItem
    {
        public InfinityCooldownItem(int id, float duration, System.Action onTick, System.Action onEnd,
            float elapsedTime = 0f, float tickInterval = 1f) : base(id, duration, onTick, onEnd, elapsedTime,
            tickInterval)
        {
        }

        public override bool ChackEnd()
        {
            return false;
        }
    }
}
