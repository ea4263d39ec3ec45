/*
 * Narrows distance-based target selection to targets whose HPInPercent is below 1, so targets at
 * full health are filtered out.
 */
using System.Xml.Serialization;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.attack
{
    public class MedicTargetSelector : TargetSelectorDistance
    {
        public MedicTargetSelector()
        {
        }

        protected override bool Filter(ref ITargetBase target, ref IPlanetSector currentSector)
        {
            return base.Filter(ref target, ref currentSector) && target.HPInPercent < 1;
        }
    }
}
