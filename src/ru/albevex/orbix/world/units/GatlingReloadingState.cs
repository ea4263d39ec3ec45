/*
 * Runs the reload phase of a gatling tower. Start aims once at the current target and schedules
 * Stop after WeaponData.float2 seconds, calling Tick on every step. Meanwhile Update fades the
 * view's alpha linearly from 1 to 0 over the same time. Start, Stop and ForceStop write to the
 * test logger, and Tick logs the elapsed time only in edit mode. ForceStop cancels the cooldown
 * but leaves the alpha wherever it had reached.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.attack;

namespace ru.albevex.orbix.world.units
{
    public class GatlingReloadingState : BaseUnitState
    {
		private ICooldownItem reloadingCooldown;
        protected ITargetBase target;
		#region Depends

		[IoC.Inject]
		public ICooldownManager CooldownManager { protected get; set; }

		[IoC.Inject]
		public IAttackManager AttackManager { protected get; set; }

		[IoC.Inject]
		public ISoundManager SoundManager { protected get; set; }

		[IoC.Inject]
		public Albevex.Common.ITestLogger TestLogger { protected get; set; }

		#endregion

		private GatlingControllerInformer view;
		private float cTime;
		public GatlingReloadingState() { }

        public override void Start()
        {
			TestLogger.AddLog("Start", string.Empty);
			target = controller.CurrentTarget;
			view = controller.View as GatlingControllerInformer;
			Aim();
			reloadingCooldown = CooldownManager.AddCooldown(controller.WeaponData.float2, Tick, Stop, 0f, Time.fixedDeltaTime);
			// Update adds fixedDeltaTime on each call, so the fade assumes one Update per fixed
			// step.
			cTime = 0;
        }

		private void Tick()
		{
			if (settings.Settings.IS_EDIT_MODE)
			{
				TestLogger.AddLog("Tick", reloadingCooldown.ElapsedTime.ToString());
			}
		}

        protected void Aim()
        {
	        if (target == null || target.IsUnvailableForAttack || controller.View.rotationTransform == null)
	        {
		        return;
	        }

	        Vector2 pos = target.GraphicPosition;

	        controller.View.LookAtTarget(pos, controller.GetDirection());
        }

        public override void Update()
        {
			cTime+= Time.fixedDeltaTime;
			// For example, with float2 = 2 and cTime = 0.5 the alpha is 0.75. Mathf.Lerp clamps
			// its input, so the alpha stays at 0 once cTime passes float2.
			float alpha = Mathf.Lerp(1f, 0.0f, cTime / controller.WeaponData.float2);
			view.SetAlpha(alpha);
		}

        protected override void Stop()
        {
			TestLogger.AddLog("Stop", string.Empty);
			base.Stop();
        }

        public override void ForceStop()
        {
			TestLogger.AddLog("ForceStop", string.Empty);
			CooldownManager.RemoveCooldown(reloadingCooldown);
		}
    }
}
