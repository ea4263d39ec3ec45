/*
 * Boss ground unit that, on reaching a target after a walk, picks a throw, a whip or a plain
 * attack in that order. Once a throw or a whip ends, the boss walks or idles again, and every
 * other stop goes to the ground unit routing.
 */
using System.Linq;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BigBossStateController : BaseGroundUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<BigBossWalkState>();
			InitState<BaseUnitAttackState>();
			InitState<FallingState>();
			InitState<LandState>();
			InitState<WhipAttackState>();
			InitState<OrbicThrowState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
				SubscribeAfterStart<IAttackState>(SetThisForAttack);
			}
		}

		public override void BarrakInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
		}

		protected override void OnStateStopped()
		{
			if (currentState is IWhipAttackState)
			{
				StartWalkOrIdle();
			}else if (currentState is OrbicThrowState)
			{
				StartWalkOrIdle();
			}
			else
			{
				base.OnStateStopped();
			}

		}

		protected override void TransitAfterWalkState()
		{
			// Refreshes the target so the throw test below sees a current one.
			controller.FindTarget(true);
			
			IUnitController grabbedUnit = GetController<IBigBossController>().GetUnitForThrow();
			// A grabbed unit alone is not enough; without a current target nothing is thrown.
			if (grabbedUnit != null && controller.CurrentTarget!=null)
			{
				// Если босс подошел к своей цели, и она в радиусе броска - кидает
				GetState<IOrbicThrowState>().SetGrabbedUnit(grabbedUnit);
				EnterState<IOrbicThrowState>();
				return;
			}

			var attackableUnits = GetController<IBigBossController>().GetUnitsForWhipAttack();
			// The sound plays once per whip, before the whip state receives the units it affects.
			if (attackableUnits.Any())
			{
				SoundManager.PlayOnce(SoundTrigger.Attack_Unit_Whip, true);
				GetState<IWhipAttackState>().SetAffectedTargets(attackableUnits);
				EnterState<IWhipAttackState>();
				return;
			}
			// With nothing to throw and no one in whip range, this falls back to the ranged-free
			// default: enter attack.
			base.TransitAfterWalkState();
		}
	}
}
