using EZData;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.model.constructions
{
    /// <summary>
    /// The unit shown in the info panel of the unit shop.
    /// </summary>
    public class UnitInfoContext : Context
    {
        public UnitData Unit { get; private set; }

        public UnitInfoContext(UnitData unit)
        {
            Unit = unit;
        }
    }
}
