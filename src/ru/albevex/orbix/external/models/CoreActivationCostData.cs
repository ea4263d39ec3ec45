/*
 * Activation time for each town hall level, split into minute, hour and day parts, plus a cost
 * kept as text.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class CoreActivationCostData
    {
        public int THLevel;
        public int CoreActivationTimeM;
        public int CoreActivationTimeH;
        public int CoreActivationTimeD;

        public int CoreActivationTimeSec
        {
            get
            {
                // There is no seconds field, so results are whole minutes. For example, M=30, H=1,
                // D=0 gives 60*(30 + 60*1) = 5400.
                return 60*(CoreActivationTimeM + 60*(CoreActivationTimeH + 24*CoreActivationTimeD));
            }
        }

        public String CoreActivationCost;
    }
}
