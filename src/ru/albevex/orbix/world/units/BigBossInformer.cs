/*
 * View component holding the big boss's throw bullet objects, whip attack effect and grabbed-unit
 * out transform.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class BigBossInformer : UnitControllerrInformer {
        public GameObject orbicThrowBulletLeft;

        public GameObject orbicThrowBulletRight;
        
        public ParticleSystem whipAttackEffect;
        public Transform grabbedUnitOut;
    }
}
