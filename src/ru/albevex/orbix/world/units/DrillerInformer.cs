/*
 * View component holding the driller's dieBullet object.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class DrillerInformer : UnitControllerrInformer
    {
        public GameObject dieBullet;
    }
}
