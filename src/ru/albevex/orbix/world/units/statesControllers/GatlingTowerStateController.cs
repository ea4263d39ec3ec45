/*
 * Gatling tower with heat build-up: while it attacks, a timer rises and drives the view's alpha.
 * Once the timer passes the weapon's limit, the attack is cut off for a reload, then the tower
 * searches again. Outside an attack the timer falls back, so short bursts leave heat that fades.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class GatlingTowerStateController : BaseDefenseBuildingWithAimStateController
	{
		private GatlingTowerController gatlingController;
		private GatlingControllerInformer view;
		private float reloadingTime = 0f;

		/// <summary>
		/// The default of 4 is replaced from the weapon data in AttackInit.
		/// </summary>
		private float maxReloadingTime = 4f;

		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			view = this.controller.View as GatlingControllerInformer;

			InitState<GatlingAttackState>();
			InitState<FindTargetState>();
			InitState<FreezeState>();
			InitState<GatlingReloadingState>();

			// Begins with the target search, not idle; a found target leads to attack through
			// OnStateStopped.
			this.EnterState<FindTargetState>();
			maxReloadingTime = this.controller.WeaponData.float1;
		}
	    
	    protected override void OnStateStopped()
		{

			if (currentState is FindTargetState)
			{
				EnterState< GatlingAttackState>();
			}else if (currentState is GatlingReloadingState)
			{
				EnterState<FindTargetState>();
			}
			else
			{
				base.OnStateStopped();
			}
		}
		/// <summary>
		/// Both a stopped attack and a stopped freeze go back to target search.
		/// </summary>
		protected override void TransitAfterAttackState()
		{
			EnterState<FindTargetState>();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (IsInState<GatlingAttackState>())
			{
				// With a limit of 4 and a fixed step of 0.02, about 200 attacking steps pass
				// before the reload.
				if (reloadingTime <= maxReloadingTime)
				{
					reloadingTime += Time.fixedDeltaTime;
					
					// At 2 seconds out of 4 this gives 0.5; Lerp clamps the ratio to 0..1.
					float newEnergy = Mathf.Lerp(0f,1f,reloadingTime/maxReloadingTime);
					view.SetAlpha(newEnergy);
				}
				else
				{
					// The attack is stopped without its transition, so the reload state scheduled
					// next is not replaced.
					ForceStopCurrentState();
					EnterState<GatlingReloadingState>();
					reloadingTime = 0f;
				}
			}
			else if(reloadingTime>0f)
			{
				// The timer can end slightly below zero; Lerp then clamps the alpha to 0, and the
				// countdown stops.
				reloadingTime -= Time.fixedDeltaTime;

				float newEnergy = Mathf.Lerp(0f, 1f, reloadingTime / maxReloadingTime);
				view.SetAlpha(newEnergy);
			}
		}
	}
}
