/*
 * After each base shot, it calls AgritTargetsInSplashRadius for the target that was shot.
 */
namespace ru.albevex.orbix.world.units
{
    public class AttackAndAgritState : BaseUnitAttackState
    {
        protected override void Shoot()
        {
            base.Shoot();
            unitController.AgritTargetsInSplashRadius(target);            
        }
       
    }
}
