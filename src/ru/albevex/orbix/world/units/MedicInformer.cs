/*
 * View component holding the medic's staffEffect particle system.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class MedicInformer : UnitControllerrInformer {
        public ParticleSystem staffEffect;
    }
}
