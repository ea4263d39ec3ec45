/*
 * Numbered row of integer income amounts for gold, fish, bread, meat, wood, stone and iron.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class GalaxyMapPlanetIncome
    {

        public int Number; 

       public int Gold;

        public int Fish;

        public int Bread;

        public int Meat;

        public int Wood;

        public int Stone;

        public int Iron;
    }
}
