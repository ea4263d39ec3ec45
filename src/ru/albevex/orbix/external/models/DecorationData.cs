/*
 * Product data extended with a prefab name and a lowercase id that is separate from TypeID.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class DecorationData : ProductData   
    {
        public string PrefabName;

        public int id;
    }
}
