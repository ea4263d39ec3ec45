/*
 * Dragon air unit controller: after base initialization it takes the view as a
 * DragonControllerInformer and hooks the jaw-fire animation event so it plays the jawFire
 * particles. The other overrides return fixed values, including unit id 8 and a falling death at a
 * third of the falling speed with 100 extra height.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class DragonController : BaseAirUnitController<TargetSelectorDistance, EnemiesTargetsProvider,statesControllers.DragonStateController>
{

    protected DragonControllerInformer dragonControllerInformer;

    public override void Initialize()
    {
        base.Initialize();
        dragonControllerInformer = View as DragonControllerInformer;

        var informer = GetAnimationEventInformer();

        informer.OnPlayJawFire += OnPlayJawFire;
    }

    void OnPlayJawFire()
    {
        // dragonControllerInformer is null if the view is not a DragonControllerInformer, since
        // Initialize uses an as-cast.
        dragonControllerInformer.jawFire.Play();
    }

    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 8;
    }

    public override float GetIdleAnimationTime()
    {
        return 1.25f;
    }

    public override bool IsFalingDeath()
    {
        return true;
    }

    public override float GetFalingDeathSpeed()
    {
        return GetUnitData().FallingSpeed/3;
    }

    public override float GetFalingDeathHeightAdd()
    {
        return 100;
    }

    public override string[] GetFalingDeathAnimClips()
    {
        return new[] { "falling_transition0", "falling0", "falling_end0" };
    }
}
}
