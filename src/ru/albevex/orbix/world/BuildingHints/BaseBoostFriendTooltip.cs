/*
 * Extends HPTooltipItem with three settable values: an operation code, a sector index and a layer.
 * The byte properties hold only 0 to 255.
 */
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using GameObject = UnityEngine.GameObject;

namespace ru.albevex.orbix.world.BuildingHints
{
  public class BaseBoostFriendTooltip : HPTooltipItem
  {
    public short Operation { get; set; }
    public byte SectorIndex { get; set; }
    public byte Layer { get; set; }
  }
}
