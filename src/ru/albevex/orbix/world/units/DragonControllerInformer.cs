/*
 * View component holding the dragon's jawFire particle system, which DragonController plays.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class DragonControllerInformer : UnitControllerrInformer
{
    public ParticleSystem jawFire;
}
}
