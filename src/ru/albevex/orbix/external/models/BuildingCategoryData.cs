/*
 * Serializable pair of a name and a numeric ID, with no behavior.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class BuildingCategoryData
    {
        public string Name;
        public int ID;
    }
}
