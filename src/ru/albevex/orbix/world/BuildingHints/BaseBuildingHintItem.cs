/*
 * Empty abstract base for the data passed to a hint informer's Initialize.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.BuildingHints
{
public abstract class BaseBuildingHintItem
{
}
}
