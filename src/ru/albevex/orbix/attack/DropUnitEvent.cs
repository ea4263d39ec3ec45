/*
 * Spawns a unit when the battle event fires, treating actionParameter as the unit type and using
 * the profile's level for that type.
 */
using UnityEngine;

namespace ru.albevex.orbix.attack
{
    public class DropUnitEvent : BattleEvent
    {
        public override void PerformAction()
        {
            var unitTypeId = actionParameter;
            var level = UserProfileManager.GetUnitLevel(unitTypeId);
            SpawnUnitManager.UseUnit(GameDataManager.GetUnit(unitTypeId, level), position, false, false, -1, 1);
        }
    }
}
