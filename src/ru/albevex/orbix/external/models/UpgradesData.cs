using System;

namespace ru.albevex.orbix.external.models
{
    /// <summary>
    /// Common fields for researchable upgrades. ResearchTime and ResearchCost are kept as strings.
    /// </summary>
    [Serializable]
    public class UpgradesData : ProductData
    {
        public int Level;
        public int ResearcherLevel;
        public string ResearchTime;
        public string ResearchCost;
        public int ResearchCardCount;
        // По умолчанию для всех улучшений должно быть false
        public bool IsSold;
    }
}
