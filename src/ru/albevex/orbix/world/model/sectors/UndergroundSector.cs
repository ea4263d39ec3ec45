/*
 * Planet sector variant that is always available, cannot be dragged and reports the underground
 * layer type.
 */
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.model.sectors
{
    public class UndergroundSector : PlanetSector
    {
        public UndergroundSector()
        {
        }

        public override bool GetAvailability()
        {
            return true;
        }

        public override bool IsDragging()
        {
            return false;
        }

        public override SectorLayerType GetSectorLayerType()
        {
            return SectorLayerType.UndergroundSector;
        }
    }
}
