/*
 * Resource type record with a name, a starting quantity, category text and a display order.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class ResourceTypeData
    {
        public string Name;
        public int StartQuantity;
        public string Category;
        public int DisplayOrder;
    }
}
