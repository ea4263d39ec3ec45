/*
 * Patrolling boss controller that chooses its weapon for each target: weapon 1 for air or falling
 * units, weapon 0 for other units.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class HunBossController : PatrolUnitController<TargetSelectorAllAndAitInRange, PlayersTargetsProvider, HunBossStateController>
    {
        public override bool IsUnvailableForAttack
        {
            get
            { 
                // The boss cannot be attacked while dying, after the battle ends, once destroyed,
                // before it has scaled up, or during a jump state.
                return IsDying || AttackManager.IsBattleEnd || IsDestroyed || !isScaledUp || stateController.IsInState<IJampState>();
            }
            
        }

        public override int GetAttackAnimationCount()
        {
            return 2;
        }

        public override int GetUnitId()
        {
            return 12;
        }

        public override float GetIdleAnimationTime()
        {
            return 2.584f;
        }


        public override bool CheckAttackDistance(ITargetBase target)
        {
            // Non-unit targets keep whichever weapon was chosen last.
            var unitController = target as IUnitController;
            if (unitController != null)
            {
                // The switch is a side effect of the range check, so the base distance test below
                // uses the newly chosen weapon.
                if (unitController.IsAirUnit() || unitController.IsInState<IFallingState>())
                {
                    ChangeWeapon(1);
                }
                else
                {
                    ChangeWeapon(0);
                }
            }

            return base.CheckAttackDistance(target);
        }
    }
}
