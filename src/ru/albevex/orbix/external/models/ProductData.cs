using System;

namespace ru.albevex.orbix.external.models
{
    /// <summary>
    /// Base for every purchasable or buildable config row. ToString returns NameKey.
    /// </summary>
    [Serializable]
    public class ProductData   
    {
        public string NameKey;             // Имя продукта. 
        public string DescriptionKey;      // Описание продукта.
        public string Icon;                // Иконка продукта
        public int TypeID;                 // Идентификатор продукта.
        public int SortOrderID;            // Идентификатор порядка сорировки.
        public int TerrainType;            // Индентификтор типа террейна.
        public string BuildCost;           // Стоимость строительства    

        public override string ToString()
        {
            return NameKey;
        }
    }
}
