/*
 * Island record with combat, research and card fields that can be converted into building data.
 */
using System;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class IslandData : ProductData
    {
        public int Level;
        public int MaxHP;
        public int ManaCost;
        public int ResearchCardCount;
        public string ResearchCost;
        public int ResearcherLevel;
        public int MinTHLevel;
        public int ViewPrefix;
 
        public int RareCard;
        public int Exp;

        public BuildingData ConvertToBuildingData()
        {
            // Creates a DefenseBuildingData with TypeID 3, so GetUniqueId dispatches to the
            // defense override. Fields not listed here, such as WeaponIds, keep their default
            // values.
            return new DefenseBuildingData(){
                NameKey = NameKey,
                DescriptionKey = DescriptionKey,
                Level = Level,
                MaxHP = MaxHP,
                Icon = base.Icon,
                TypeID = 3
            };
        }
    }
}
