using System;

namespace ru.albevex.orbix.external.models
{

    /// <summary>
    /// Loot multiplier rate for each enemy town hall level.
    /// </summary>
    [Serializable]
    public class LootData
    {
        public int EnemyTHLevel;
        //Конфиг для вычисления множителя лута, в зависимости от хп и  потенциального количества
        public float LootMultiplierRate; 
    }
}
