/*
 * Concrete BaseBuildingHintItem subclass that declares no members of its own.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.BuildingHints
{
public class ArmyCampTooltipItem : BaseBuildingHintItem
{
}
}
