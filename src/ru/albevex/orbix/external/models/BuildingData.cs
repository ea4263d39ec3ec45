/*
 * Adds a view path, terrain-shape text and decoration IDs to battle entities. Subclasses override
 * GetUniqueId, which returns TypeID here.
 */
using System;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class BuildingData : BattleEntity
    {
        public string ViewPath;

        public string AutoTerramorph;

        public int FrontDecorationID;

        public int BackDecorationID;

        public override String ToString()
        {
            return base.ToString();
        }

        public TerrainShape getSectorShape()
        {
            // Enum.Parse is case-sensitive and runs on every call. It throws when AutoTerramorph
            // is null, empty or not a TerrainShape name.
            return ((TerrainShape) Enum.Parse(typeof (TerrainShape), AutoTerramorph));
        }

        public virtual int GetUniqueId()
        {
            return TypeID;
        }
    }
}
