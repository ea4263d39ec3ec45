/*
 * Keeps a unit idle for the length of its idle animation. Start sets the "idle" animator flag and
 * schedules Stop through the cooldown manager. Stop may randomly flip the unit's direction before
 * ending the state. ForceStop cancels the cooldown and clears the flag.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class IdleState : BaseUnitState, IIdleState
	{
		#region Depends

		[IoC.Inject]
		public ICooldownManager CooldownManager { protected get; set; }
		#endregion

		protected const string IdleAnimationKey = "idle";


		/// <summary>
		/// The idle cooldown
		/// </summary>
		protected ICooldownItem idleCooldown;

		
		protected IUnitController unitController;

		#region Constructor

		public IdleState() { }

		#endregion

		public override void Start()
		{
			unitController = controller as IUnitController;

            // No per-step callback is passed; the cooldown only calls Stop when the idle time runs
            // out.
            idleCooldown = CooldownManager.AddCooldown(unitController.GetIdleAnimationTime(),null,Stop);
			StartIdle();
		}

		private void Rotate()
		{
			IUnitController unit = controller as IUnitController;
			if (unit != null && unit.isStatic)
			{
				// Static units draw from UnityEngine.Random, whose integer Range(0, 7) returns 0
				// to 6, so they turn with a one-in-seven chance. Other units draw from
				// AttackManager.AttackRandom instead.
				if (Random.Range(0, 7) == 0)
				{
					unitController.ChangeDirection();
				}
			}
			else
			{
				if (AttackManager.AttackRandom.Range(0, 7)== 0)
				{
					unitController.ChangeDirection();
				}
			}
		}

		#region Overrides of BaseUnitState

		protected virtual void StartIdle()
		{
			animatorHelper.SetAnimatorBool(IdleAnimationKey, true);
		}

		public override void Update()
		{
		}

		protected override void Stop()
		{
			Rotate();
			base.Stop();
		}


        public override void ForceStop()
		{
			CooldownManager.RemoveCooldown(idleCooldown);

			animatorHelper.SetAnimatorBool(IdleAnimationKey, false);
		}

		#endregion
	}
}
