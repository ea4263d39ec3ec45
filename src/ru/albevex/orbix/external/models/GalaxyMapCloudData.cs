/*
 * Cloud record with a price and a town hall requirement. Dependensies is excluded from both binary
 * and XML serialization, so only DependensiesString survives a load.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class GalaxyMapCloudData
    {

        public int Id;
        public int Price;
        public int NeededTownHallLevel;

        public string DependensiesString;
        [NonSerialized, XmlIgnore]
        public List<int> Dependensies;
    }
}
