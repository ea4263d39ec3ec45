/*
 * Product data for shields with a gem quantity and price, a float duration in seconds, and
 * cooldown and safety periods kept as strings.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class ShieldData : ProductData
    {
        public int GemsQuantity;
        public float TimeInSeconds;

        public string CooldownPeriodD;

        public int PriceInGems;

        public string SafetyPeriodD; //период час. После крашения планеты врага

    }
}
