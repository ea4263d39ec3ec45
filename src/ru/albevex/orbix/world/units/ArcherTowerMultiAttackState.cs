/*
 * Tower attack that fires a short burst at several targets. Shoot refreshes the controller's
 * target list, fires at the first target and starts a cooldown chain. NextShoot fires at the
 * following target each time, first after 0.2 and then every 0.1, until the shot index reaches
 * WeaponData.float1. Later shots only hit targets within WeaponData.float2 of where the first
 * target was, and they leave the muzzle offset to alternating sides. ForceStop cancels the pending
 * step of the chain.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class ArcherTowerMultiAttackState : BaseUnitAttackWithAimState
    {
        protected List<ITargetBase> targets;
        private ICooldownItem multiAttackCooldown;

        private int shootIndex;
        Vector3 firstTargetPos;

        /// <summary>
        /// Задать цели и найти первую цель для стрельбы
        /// </summary>
        /// <param name="targets"></param>
        public void SetTargets(List<ITargetBase> targets)
        {
            this.targets = targets;
            // With an empty list the previous target stays in place.
            if (targets.Count > 0)
            {
                target = targets[0];
            }
        }

        protected override void UpdateCurrentTarget()
        {
            targets = (controller as ArcherTowerMultiController).CurrentTargets;
            if (targets.Count > 0)
            {
                target = targets[0];
            }
        }

        protected override void Shoot()
        {
            //В конце анимации Aбегнные цели могут быть недоступны
            controller.FindTarget(true);
            SetTargets((controller as ArcherTowerMultiController).CurrentTargets);


            if (targets.Count > 0)
            {
                // The first target's position is remembered, to limit how far the later shots may
                // spread from it.
                firstTargetPos = targets[0].GraphicPosition;
                weapon.ShootAt(targets[0], controller.View.bulletOut.transform.position);
            }

            // Index 0 has just been fired. The chain is scheduled even when the list was empty,
            // and then it only counts up.
            shootIndex = 1;
  
            multiAttackCooldown = CooldownManager.AddCooldown(0.2f, null, NextShoot);
        }

        private void NextShoot()
        {
            // Если есть цели для атаки
            if (targets.Count > shootIndex)
            {
                // A null, unavailable or unattackable target is skipped, but its index is still
                // used up.
                bool cantAttack = targets[shootIndex] == null || targets[shootIndex].IsUnvailableForAttack ||
                  !controller.CanAttack(targets[shootIndex]);

                if (!cantAttack)
                {
                    var targetPos = targets[shootIndex].GraphicPosition;
                    if (Vector2.Distance(firstTargetPos, targetPos) <= controller.WeaponData.float2)
                    {
                        const int OFFSET = 20;
                        // Even indices shift 20 to one side and odd indices to the other: index 1
                        // goes +20, index 2 goes -20.
                        int offset = shootIndex % 2 == 0 ? -OFFSET : OFFSET;
                        //Вектор - общей цели
                        var direction = (firstTargetPos - controller.View.bulletOut.transform.position);
                        direction.Normalize();

                        //Вектор - инвертируем xy, оставляем z - поворачиваем на 90 и кросс
                        var offsetTarget = Vector3.Cross(direction, Vector3.forward).normalized;

                        // Считаем есчтественное смещение дула
                        var spawnPos = controller.View.bulletOut.transform.position;
                        spawnPos = new Vector3(spawnPos.x, spawnPos.y, spawnPos.z) +offsetTarget * offset;

                        // Стреляем обо
                        weapon.ShootAt(targets[shootIndex], spawnPos);
                    }
                }
            }

            // Advances for every step, so float1 counts shots including the first. With float1 =
            // 3, indices 1 and 2 follow and then the chain ends, whatever the list length.
            shootIndex++;

            if (shootIndex < controller.WeaponData.float1)
            {
                multiAttackCooldown = CooldownManager.AddCooldown(0.1f, null, NextShoot);
            }
        }

        /// <summary>
        /// No random delay before the tower starts its attack.
        /// </summary>
        protected override float GetRandomDurationStartAttack()
        {
            return 0;
        }

        /// <summary>
        /// Removing the pending cooldown stops any further NextShoot calls of the burst.
        /// </summary>
        public override void ForceStop()
        {
            base.ForceStop();
            if (multiAttackCooldown != null)
            {
                CooldownManager.RemoveCooldown(multiAttackCooldown);
            }
        }

     
    }
}
