/*
 * Starting setup record holding integer ids for sector, island and underground buildings, the
 * sector type, form and obstacle, and the front and back decorations.
 */
using System;

namespace ru.albevex.orbix.external.models
{
	[Serializable]
    public class StartData
    {
        public int SectorType;
        public int SectorForm;
        public int SectorBuilding;
        public int IslandBuilding;
        public int UndergroundBuilding;
        public int SectorObstacle;
        public int FrontDecorationID;
        public int BackDecorationID;
    }
}
