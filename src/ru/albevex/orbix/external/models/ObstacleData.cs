using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class ObstacleData
    {
        public int ObstacleID;            // Id препятствия.
        public string Type;               // Тип препятствия.  
        public int RemovalTime;           // Время устранения препятствия.
        public string RemovalCost;        // Стоимость устранения препятствия.
        public string Reward;             // Награда после устранения препятствия.
        public int ExpGained;             // Опыт, который дается за уничтожение препятствий
        public String SpriteName;         // Спрайт препятствия
        public int TerrainType;           // Тип террейна для препятствий
    }
}
