using System;

namespace ru.albevex.orbix.external.models
{
    /// <summary>
    /// Real-money gem pack. GoogleID is the store product id.
    /// </summary>
    [Serializable]
    public class TreasureData : ProductData
    {
        public int GemsQuantity; // Количество гемов в сундуке.

        public float PriceInDollars; // Цена сундука в долларах.

        public string GoogleID; // Уникальный Id сундука для Goodle Pplay Market.

        public string ResourceFillRate;

        public override String ToString()
        {
            return base.ToString();
        }
    }
}
