/*
 * Product data extended with an order, a gem training cost and a minutes field.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class BuilderData : ProductData
    {
        public int Order;
        public int TrainCostGems;
        public int TrainTimeM;
    }
}
