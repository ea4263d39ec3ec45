/*
 * Wraps the base aimed-attack cycle for gatling towers with a muzzle-fire object and a shot sound.
 * Shoot turns both on. When the attack cooldown fires, OnAfterAttack turns them off before handing
 * over to the base. The attack starts with no random delay, and before the attack animation the
 * tower turns toward a reachable target and its "rotate" animation is stopped. ForceStop also
 * hides the effect, so the controller's isSoundActive flag is cleared when the attack is
 * interrupted.
 */
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class GatlingAttackState : BaseUnitAttackWithAimState
	{
		private GatlingTowerController gatlingController;
		private GatlingControllerInformer view;

		#region Constructor

		public GatlingAttackState() { }

		#endregion

		#region Overrides of BaseUnitAttackState

		public override void Start()
		{
			base.Start();
		}

		public override void Initialize(IBattleController battleController)
		{
			// The casts happen before base.Initialize runs. The effect methods tolerate a null
			// view or a null fire object.
			view = battleController.View as GatlingControllerInformer;
			gatlingController = battleController as GatlingTowerController;

			base.Initialize(battleController);
		}


		/// <summary>
		/// Запуск кулдауна атаки
		/// </summary>
		protected override void StartCooldown()
		{
			// The cooldown lasts controller.GetAttackSpeed(), so the fire stays visible for one
			// attack interval until OnAfterAttack hides it.
			attackCooldown = CooldownManager.AddCooldown(controller.GetAttackSpeed(), null, OnAfterAttack, 0f, Time.fixedDeltaTime);
		}

		protected override void OnAfterAttack()
		{
			HideAttackEffect();
			base.OnAfterAttack();
		}

		protected override void Shoot()
		{
			ShowAttackEffect();
			base.Shoot();
		}

		private void HideAttackEffect()
		{
			if(view!=null && view.fire!=null)
			{
				view.fire.SetActive(false);
			}
			SoundManager.Stop(SoundTrigger.Gatling_Shot);
			gatlingController.isSoundActive = false;
		}

		private void ShowAttackEffect()
		{
			if (view != null && view.fire != null)
			{
				view.fire.SetActive(true);
			}
			SoundManager.Play(SoundTrigger.Gatling_Shot);
			gatlingController.isSoundActive = true;
		}

        public override void ForceStop()
        {
			HideAttackEffect();
			base.ForceStop();
		}

		#endregion

        protected override float GetRandomDurationStartAttack()
        {
            return 0;
        }


		protected override void StartAttackAnim()
		{
			if(!target.IsUnvailableForAttack)
			{
				controller.ChooseDirection(target.GraphicPosition);
			}
			animatorHelper.StopAnimation("rotate");
			base.StartAttackAnim();
		}
	}
}
