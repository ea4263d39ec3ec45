/*
 * Tooltip informer that keeps the inherited fade-in and requires subclasses to handle a click.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using Albevex.Common;

namespace ru.albevex.orbix.world.BuildingHints
{
public abstract class ClickableTootlipInformer : BaseTooltipInformer
{
    public abstract void OnClick();
}
}
