/*
 * Keeps a unit idle until it finds a target. After a random delay of about 0.5 to 3.9 seconds, it
 * plays one of the controller's find-target animations at a random speed. Every Update asks the
 * controller to find a target and ends the state as soon as one is found. ForceStop stops the
 * animation if it was started and cancels the pending delay.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class FindTargetState : BaseUnitState, IIdleState
	{
		#region Depends

        [IoC.Inject]
		public ICooldownManager CooldownManager { protected get; set; }

		[IoC.Inject]
		public IAttackManager AttackManager { protected get; set; }

		#endregion

        private string playFindtargetAnim; // сейчас играемая анимация
        private ICooldownItem startAnimCooldown;

		#region Constructor

		public FindTargetState() { }

		#endregion

		protected virtual float GetRandomDurationStartAnim()
		{
			// The random value is in milliseconds and is converted to seconds, giving roughly 0.5
			// to 3.9.
			var intValue = AttackManager.AttackRandom.Range(500, 3900);
		    return intValue / 1000f;
		}

		protected virtual float GetRandomDurationStartAnimSpeed()
		{
			var intValue = AttackManager.AttackRandom.Range(500, 1500);
			return intValue / 1000f;
		}

		public override void Start()
		{
		    // Clearing the name stops ForceStop from halting a previous run's animation when this
		    // run's delay has not fired yet.
		    playFindtargetAnim = null;
		    startAnimCooldown = CooldownManager.AddCooldown(GetRandomDurationStartAnim(), null, StartAnim, 0f, Time.fixedDeltaTime); // задержка перед запуском
        }

        private void StartAnim()
        {
			string[] animationNames = controller.GetFindTargetAnim();
			if (animationNames != null && animationNames.Length > 0)
			{
				// The view's rotation is reset and the unit is turned to direction -1 whenever it
				// faces another way, so each find-target animation starts from the same facing.
				controller.View.SetRotateZ(0);
				int direction = controller.GetDirection();
				if (direction != -1) 
				{
					controller.ChangeDirection();
				}
				
				playFindtargetAnim = animationNames[AttackManager.AttackRandom.Range(0, animationNames.Length - 1)];
                // The second argument is a playback speed of roughly 0.5 to 1.5, drawn from the
                // same random source.
                animatorHelper.PlayAnimation( playFindtargetAnim,  GetRandomDurationStartAnimSpeed());
			}
		}

		public override void Update()
		{
			if (controller.FindTarget(true))
			{
                Stop();
			}
		}

        public override void ForceStop()
        {
            if (playFindtargetAnim != null)
            {
                animatorHelper.StopAnimation(playFindtargetAnim);
            }

            CooldownManager.RemoveCooldown(startAnimCooldown);
        }
    }
}
