/*
 * Fades a tooltip in: Initialize ignores both of its arguments, makes the parent widget fully
 * transparent, and tweens its alpha to 1 over alphaDuration seconds.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.BuildingHints
{
public abstract class BaseTooltipInformer : BaseBuildingHintInformer
{
    public UIWidget parent;

    public float alphaDuration = 0.5f;

    public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, ICooldownManager cooldownManager)
    {
        parent.alpha = 0;
        TweenAlpha.Begin(parent.gameObject, alphaDuration, 1, 0);
    }
}
}
