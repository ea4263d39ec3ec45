using System;

namespace ru.albevex.orbix.external.models
{

    /// <summary>
    /// One point on the time-to-gems scale, with time in seconds.
    /// </summary>
    [Serializable]
    public class TimeToGemData
    {
        public int TimeS;            // Время в секундах.
        public int Gems;             // Гемы за указанное время.
    }
}
