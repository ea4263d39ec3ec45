/*
 * Empty BaseBoostFriendTooltip subclass that only gives this variant its own type.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.BuildingHints
{
public class BoostFriendTooltipUndergroundSource : BaseBoostFriendTooltip
{
}
}
