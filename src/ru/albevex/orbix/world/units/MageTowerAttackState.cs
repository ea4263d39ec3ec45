/*
 * Aimed attack that fires once per run and then stops, with no random start delay. Repeated shots
 * at the same target grow a damage scale by float1 / AttackDamage per shot. A new target resets
 * the scale to 1.
 */
using IoC;
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;
using Assets.Attack.Weapons.Weapons;
namespace ru.albevex.orbix.world.units
{
    public class MageTowerAttackState : BaseUnitAttackWithAimState
    {
        public MageTowerAttackState() : base() { }

        private float oldDamageScale = 1f;
        private int oldTargetId = -1;

        protected override void OnAfterAttack()
        {
            Stop();
        }

        protected override float GetRandomDurationStartAttack()
        {
            return 0f;
        }

        protected override void Shoot()
        {
            // With float1 5 and AttackDamage 20 the step is 0.25. The first shot at a new target
            // resets and uses 1, and later shots use 1.25, 1.5 and so on, because the fields
            // persist across runs.
            float scale = controller.WeaponData.float1 / controller.WeaponData.AttackDamage;
            oldDamageScale += scale;
            float tmpOldDamageScale = oldDamageScale;
            // Targets that are neither battle controllers nor defense buildings share id 0.
            int currentTargetId = 0;
            if (target is IBattleController)
            {
                currentTargetId = (target as IBattleController).Id;
            }
            if (target is IDefenseBuilding)
            {
                currentTargetId = (target as IDefenseBuilding).MainController.Id;
            }
            if (oldTargetId != currentTargetId)
            {
                oldTargetId = currentTargetId;
                tmpOldDamageScale = 1f;
                oldDamageScale = 1f;
            }
            weapon.ShootAt(target, controller.View.bulletOut.transform.position, 1f, tmpOldDamageScale, 1f, null);
        }
    }
}
