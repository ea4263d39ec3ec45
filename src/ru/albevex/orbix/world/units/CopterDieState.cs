/*
 * Plays a helicopter's crash. It glides in a straight line to a randomised point below and beside
 * it while rocking and trailing smoke, then fires its death weapon at the landing spot and removes
 * itself. Start computes the whole path up front as a step count and a per-step offset, and Update
 * applies one step per tick. ForceStop returns the smoke to the pool, destroys the object and
 * drops its target registration.
 */
using Assets.Attack.Weapons.Weapons;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class CopterDieState : BaseUnitState, IDieState
	{
		#region inject

		[Inject]
		public IHintsController HintsController { protected get; set; }
		[Inject]
		public IGameObjectPoolManager GameObjectPoolManager { protected get;  set; }
		[Inject]
		public IGamePrefabManager GamePrefabManager { protected get; set; }
		[Inject]
		public IAttackManager AttackManager { protected get; set; }
		[Inject]
		public IContainer Container { protected get; set; }
		[Inject]
		public IGameDataManager GameDataManager { protected get; set; }
		[Inject]
		public ITargetManager TargetManager { protected get; set; }

		#endregion

		protected int fixedUpdateCount;

		protected Vector3 step;

		private GameObject smokeEffect;

		#region IState implementation

		public override void Start()
		{
			HintsController.DestroyInformer(controller.View.baseGameObject);
			unitController.IsDying = true;

			var isSector = UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition());
			// The landing point is on the island surface when an island lies under the unit, and
			// on the sector surface otherwise. If that point has a larger absolute y than the
			// copter's graphic position, it falls back to the sector surface.
			var endS = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), !isSector);
			if (Mathf.Abs(endS.y) > Mathf.Abs(controller.GetTargetBase().GraphicPosition.y))
			{
				endS = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), false);
			}
			// Pushes the landing point 50 to 100 units further out along the radius. It then
			// shifts it along the tangent by 10 to 30% of the remaining distance, on the side
			// given by the unit's direction.
			endS += endS.normalized*AttackManager.AttackRandom.Range(50,100);
			var dist = Vector3.Distance(endS, controller.GetPosition())*AttackManager.AttackRandom.Range(0.1f, 0.3f);
			endS += controller.GetDirection() * (Vector2)Vector3.Cross(endS.normalized, new Vector3(0, 0, 1)) * dist;

			float fallingSpeed = unitController.GetFalingDeathSpeed();

			// Example: a 200-unit fall at 5 per tick gives 40 ticks, each moving 1/40 of the
			// offset.
			fixedUpdateCount = Mathf.RoundToInt(Vector2.Distance(endS, controller.GetPosition())/fallingSpeed);
			step = new Vector3((endS.x - controller.GetPosition().x)/fixedUpdateCount, (endS.y - controller.GetPosition().y)/fixedUpdateCount);

			Vector3 oldRot = controller.View.baseGameObject.transform.localRotation.eulerAngles;
			var falling = TweenRotation.Begin(controller.View.baseGameObject, 1f, Quaternion.identity);

			// Rocks 15° either side of the current tilt with a one-second ping-pong tween.
			falling.to = new Vector3(oldRot.x, oldRot.y, oldRot.z - 15f);
			falling.from = new Vector3(oldRot.x, oldRot.y, oldRot.z + 15f);

			falling.style = UITweener.Style.PingPong;
			falling.Play();

			smokeEffect = GameObjectPoolManager.Spawn(GamePrefabManager.GetEffect<SmokeEffect>());
			smokeEffect.transform.parent = controller.View.baseGameObject.transform;
			smokeEffect.transform.localPosition = Vector3.zero;
		}

		public override void Update()
		{
			if (fixedUpdateCount > 0)
			{
				controller.GetRootGameObject().transform.localPosition += step;
				fixedUpdateCount--;
			}
			else
			{
				ShootOfFalling();
				Stop();
			}
		}

		public override void ForceStop()
		{
			GameObjectPoolManager.Unspawn(smokeEffect); 
			Object.Destroy(controller.GetRootGameObject());

			if(!AttackManager.IsBattleEnd)
				OnStop.TryCall();

			// Runs whether or not the battle has ended, unlike OnStop above.
			TargetManager.DestroyUnit(controller.GetTargetBase(), !controller.GetTargetBase().IsEnemy);
		}
		#endregion

		private void ShootOfFalling()
		{
			if (!AttackManager.IsBattleEnd)
			{
				EnemiesTargetsOnlyGround weaponTargets = new EnemiesTargetsOnlyGround();
				weaponTargets.SetCurrentUnit(controller);
				Container.Inject(weaponTargets);

				// The death weapon id comes from the unit weapon's float1 field. The shot only
				// hits ground enemies around the crash point.
				WeaponData weaponData = GameDataManager.GetWeapon((int)unitController.WeaponData.float1, 1);
				var weapon = new WeaponTemplate(GamePrefabManager.GetBullet(weaponData.InternalName), weaponData, weaponTargets, controller);
				weapon.Damage = weaponData.AttackDamage;
				weapon.AttackRange = weaponData.SplashRadius;
				Container.Inject(weapon);
				weapon.ShootAt(controller.GetTargetBase(), controller.GetPosition(), 1, 1, 1);
			}
		}
	}
}
