/*
 * Chest type record keyed by id, with a view id and prefix, a name key, opening minutes, a price
 * and a newCardsFirst count.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class ChestTypeData
    {
        public int id;
        public int viewId;
        public string viewPrefix;
        public string nameKey;
        public int openingTimeM;
        public int price;
        public int newCardsFirst;
    }
}
