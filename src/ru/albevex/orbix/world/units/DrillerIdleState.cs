/*
 * Sinks a driller into the ground at a constant rate per tick. It then fires its death bullet at
 * its own position, but only while the battle is still on, and reports that it has stopped.
 */
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class DrillerIdleState : BaseUnitState, IIdleState
	{
		protected int fixedUpdateCount;
		protected DrillerInformer drillerInformer;
		protected const string IdleAnimationKey = "walking";
		private float stepY;

		#region Inject

		[Inject]
		public IContainer Container { protected get; set; }
		[Inject]
		public IGameDataManager GameDataManager { protected get; set; }
		[Inject]
		public IAttackManager AttackManager { protected get; set; }

		#endregion

		#region BaseState implementation

		public override void Start()
		{
			drillerInformer = controller.View as DrillerInformer;
			var unitController = controller as IUnitController;

			float stepAngle = unitController.GetUnitData().FallingSpeed*Time.fixedDeltaTime;
			// Uses the same vertical speed formula as the driller walk state's speedY.
			float c = 8 * stepAngle * Mathf.PI * Settings.UNIT_SPAWN_HEIGHT / 180;

			var endPosition = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), false);

			// stepY is negative, so the height drops each tick and the step count takes the
			// absolute value.
			stepY = -stepAngle * c;
			// Example: a 60-unit gap with stepY of -3 gives 20 ticks.
			fixedUpdateCount = Mathf.Abs(Mathf.RoundToInt(Vector2.Distance(endPosition, controller.GetPosition())/stepY));

			animatorHelper.SetAnimatorBool(IdleAnimationKey, true, 1f);
		}

		public override void Update()
		{
			if (fixedUpdateCount > 0)
			{
				controller.View.AddHeight(stepY);
				fixedUpdateCount--;
			}
			else
				Stop();
		}

		public override void ForceStop()
		{
			animatorHelper.SetAnimatorBool(IdleAnimationKey, false, 1f);
		}

		protected override void Stop()
		{
			ForceStop();
			// After the battle ends, neither the explosion nor OnStop happens.
			if (!AttackManager.IsBattleEnd)
			{
				EnemiesTargetsOnlyGround weaponTargets = new EnemiesTargetsOnlyGround();
				weaponTargets.SetCurrentUnit(controller);
				Container.Inject(weaponTargets);

				var weaponData = GameDataManager.GetWeapon((int)unitController.WeaponData.float1,1);
				// The bullet prefab comes from the driller's view, and the splash radius doubles
				// as the attack range.
				var defaultBullet = new Assets.Attack.Weapons.Weapons.WeaponTemplate(drillerInformer.dieBullet, weaponData,weaponTargets,controller);
                defaultBullet.Damage = weaponData.AttackDamage;
                defaultBullet.AttackRange = weaponData.SplashRadius;
                Container.Inject(defaultBullet);
				defaultBullet.ShootAt(controller.GetTargetBase(), controller.GetPosition(), 1, 1, 1);
				OnStop.TryCall();
			}
		}

		#endregion

		public void SetMoveState(IWalkState moveState) { }
	}
}
