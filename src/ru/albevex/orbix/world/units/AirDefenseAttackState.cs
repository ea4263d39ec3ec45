/*
 * Attack state for the air-defense unit that fires in bursts: each Shoot counts a shot, fires from
 * the view's first visible rocket and then asks the view to hide a rocket. StartCooldown waits the
 * normal attack-speed delay, or, once three shots are counted, the longer WeaponData.float1 delay
 * while the view reloads its rockets. Initialize fetches the view, so it must run before any shot.
 */
using Assets.Common.Extensions;
using Albevex.Common;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class AirDefenseAttackState : BaseUnitAttackWithAimState
{
    AirDefenseInformer view;

    [IoC.Inject]
    public ITestLogger TestLogger { private get; set; }

    public override void Initialize(IBattleController battleController)
    {
        view = battleController.View as AirDefenseInformer;
        base.Initialize(battleController);
    }

    int countShoot = 1;

    protected override void StartCooldown()
    {
        if (countShoot >= 3)
        {
            attackCooldown = CooldownManager.AddCooldown(controller.WeaponData.float1, null, OnAfterAttack, tickInterval: Time.fixedDeltaTime);
            // Reload visual time is float1 minus a third of attack speed; e.g. float1 3 and attack
            // speed 1.5 give 2.5 s, which the view splits over three rockets.
            view.EffectReloading(controller.WeaponData.float1 - controller.GetAttackSpeed() / 3);
            countShoot = 0;
        }
        else
            attackCooldown = CooldownManager.AddCooldown(controller.GetAttackSpeed(), null, OnAfterAttack, tickInterval: Time.fixedDeltaTime);
    }

    protected override void Shoot()
    {
        countShoot++;
        var startPos = view.GetBulletOut();

        TestLogger.AddLog("Shoot startPosition", startPos.position.ToString());
        TestLogger.AddLog("Shoot startRoatation", startPos.rotation.ToString());

        weapon.ShootAt(target, startPos.position, 1, 1, 1);

        view.EffectFire();
    }

    protected override float GetRandomDurationStartAttack()
    {
        return 0;
    }
}

}
