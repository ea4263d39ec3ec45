/*
 * For each town hall level, holds counts of water, gold and material sources. Each source has a
 * duration split into float seconds, minutes, hours and days, and three properties combine those
 * parts into seconds.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class UndergroundLimitData
    {
        public int THLevel;
        public int WaterSourcesAvailable;
        public int GoldSourcesAvailable;
        public int MaterialSourcesAvailable;

        public float WaterSourceDurationS;
        public float GoldSourceDurationS;
        public float MaterialSourceDurationS;

        public float WaterSourceDurationM;
        public float GoldSourceDurationM;
        public float MaterialSourceDurationM;

        public float WaterSourceDurationH;
        public float GoldSourceDurationH;
        public float MaterialSourceDurationH;

        public float WaterSourceDurationD;
        public float GoldSourceDurationD;
        public float MaterialSourceDurationD;

        public float WaterSourceDuration
        {
            get
            {
                // Example: S=30, M=0, H=2, D=1 gives 30 + 60*(0 + 60*(2 + 24*1)) = 93630 seconds.
                return WaterSourceDurationS + 60f*(WaterSourceDurationM + 60f*(WaterSourceDurationH + 24f*WaterSourceDurationD));
            }
        }

        public float GoldSourceDuration
        {
            get
            {
                // Uses the same formula on the gold fields. Because the parts are floats,
                // fractions count, so M=1.5 adds 90 seconds.
                return GoldSourceDurationS + 60f*(GoldSourceDurationM + 60f*(GoldSourceDurationH + 24f*GoldSourceDurationD));
            }
        }

        public float MaterialSourceDuration
        {
            get
            {
                // Uses the same formula on the material fields. A row with all four parts at zero
                // gives a duration of 0.
                return MaterialSourceDurationS + 60f*(MaterialSourceDurationM + 60f*(MaterialSourceDurationH + 24f*MaterialSourceDurationD));
            }
        }
    }
}
