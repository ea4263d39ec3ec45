/*
 * Building data with storage, production and recipes kept as strings, an integer battle-generation
 * period and amount, and a unique id from TypeID and the constant 1.
 */
using System;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class ResourceBuildingData : BuildingData
    {
        public string StorageCapacity;
        public string Production;
        public string Receipes; //рецепт преобразования, например можно превращать воду в золото на шахте.
        public int BattleGenPeriod;
        public int BattleGenAmount;

        public override String ToString()
        {
            // Resolves through BattleEntity. For example, NameKey "mine" with Level 2 gives "mine
            // (lvl 2)".
            return base.ToString();
        }

        public override int GetUniqueId()
        {
            return PlanetHelper.GetUniqueBuildingId((short) TypeID, 1);
        }
    }
}
