/*
 * A big boss action that grabs a unit and throws it at a target as a projectile. Initialize builds
 * a left and a right throw weapon from the weapon record whose id is the unit weapon's float1.
 * Both use that record's damage and splash radius and aim only at ground enemies. SetGrabbedUnit
 * and SetTarget are expected before Start. Start plays the grab animation and schedules three
 * steps measured from Start: grab, throw and end. Grab destroys the held unit and remembers its
 * level, throw fires the side-matching weapon carrying that level, and end calls Stop. ForceStop
 * cancels pending steps and, if a unit is still held, respawns it on the ground at the boss.
 */
using UnityEngine;
using IoC;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using Assets.Attack.Weapons.Weapons;

namespace ru.albevex.orbix.world.units
{
	public class OrbicThrowState : BaseUnitState, IOrbicThrowState, IUnitState
	{
	    public OrbicThrowState() : base() { }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        [Inject]
        public IoC.IContainer Container { protected get; set; }

        [Inject]
        public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        private const string GrabAnimationKey = "attacking_grab";

        private IUnitController currentGrabbedUnit;
        protected IBigBossController bigBossController;
        protected ITargetBase target;

        private WeaponTemplate throwWeaponLeft;
        private WeaponTemplate throwWeaponRight;

        protected bool isGrabbedUnit = false;

        protected ICooldownItem onGrabUnit;
        protected ICooldownItem onThrowUnit;
        protected ICooldownItem onGrabAnimationEndAction;

        private int currentGrabbedUnitLvl;

        public override void Initialize(IBattleController battleController)
        {
	        base.Initialize(battleController);
            bigBossController = controller as IBigBossController;
            EnemiesTargetsOnlyGround targetController = new EnemiesTargetsOnlyGround();
            // The unit weapon's float1 is read as the id of the weapon record used for the throw.
            var weaponData = GameDataManager.GetWeapon((int)unitController.WeaponData.float1);
            targetController.SetCurrentUnit(controller);
            Container.Inject(targetController);

            throwWeaponLeft = new WeaponTemplate(bigBossController.GetBigBossInformer().orbicThrowBulletLeft, weaponData, targetController, controller);
            throwWeaponRight = new WeaponTemplate(bigBossController.GetBigBossInformer().orbicThrowBulletRight, weaponData, targetController, controller);
            throwWeaponLeft.Damage = weaponData.AttackDamage;
            throwWeaponLeft.AttackRange = weaponData.SplashRadius;
            throwWeaponRight.Damage = weaponData.AttackDamage;
            throwWeaponRight.AttackRange = weaponData.SplashRadius;
            Container.Inject(throwWeaponLeft);
            Container.Inject(throwWeaponRight);
        }

        public override void Start()
        {
            animatorHelper.PlayAnimation(GrabAnimationKey);
            // The three steps run at increasing delays, so grab precedes throw and throw precedes
            // the end; each handle is kept so Stop and ForceStop can cancel the rest.
            onGrabUnit = CooldownManager.AddCooldown(0.41666666f, null, () => OnGrabUnit());
            onThrowUnit = CooldownManager.AddCooldown(1.6833333f, null, () => OnThrowUnit());
            onGrabAnimationEndAction = CooldownManager.AddCooldown(2f, null, () => OnGrabAnimationEndAction());
        }

        private void OnGrabUnit()
        {
            // A missing target or grabbed unit aborts the action, and Stop cancels the remaining
            // steps.
            if (target == null || target.IsUnvailableForAttack || currentGrabbedUnit == null || currentGrabbedUnit.IsUnvailableForAttack)
            {
                Stop();
                return;
            }
            // The level is read before ForceDestroy because the unit is gone afterwards.
            currentGrabbedUnitLvl = currentGrabbedUnit.Level();
            currentGrabbedUnit.ForceDestroy();
            // This flag tells ForceStop that a unit is held and must be respawned if the throw
            // never happens.
            isGrabbedUnit = true;
        }

        private void OnThrowUnit()
        {
            if (target == null || target.IsUnvailableForAttack)
            {
                // ForceStop respawns the held unit, and then the end action stops the state.
                ForceStop();
                OnGrabAnimationEndAction();
                return;
            }
            // The landing point is offset from the target's angle by twice the boss direction.
            Vector2 point = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(target.Transform.position) + controller.GetDirection() * 2, target.GetLayer() == SectorLayerType.Island);
            TargetBase targetBase = new TargetBase(point, target);
            // The projectile target carries the boss's side and the grabbed unit's level.
            targetBase.IsEnemy = controller.GetTargetBase().IsEnemy;
            targetBase.SetLvl(currentGrabbedUnitLvl);
            Container.Inject(targetBase);
            Vector3 shootPos = bigBossController.GetBigBossInformer().grabbedUnitOut.transform.position;
            
            TestLogger.AddLog("________ > OnThrowUnit ", "target.point = " + point + " target = " + target.GetType() + " shootPos = " + shootPos);
            // A positive direction fires the left weapon and any other value fires the right one.
            if (controller.GetDirection() > 0)
            {
                throwWeaponLeft.ShootAt(targetBase, shootPos, 1, 1);
            }
            else
            {
                throwWeaponRight.ShootAt(targetBase, shootPos, 1, 1);
            }
            isGrabbedUnit = false;
        }

        private void OnGrabAnimationEndAction()
        {
            Stop();
        }

        public override void Update()
        {
        }

        protected override void Stop()
        {
            // Stop refreshes the stored target from the controller's current target before
            // reporting completion.
            target = controller.CurrentTarget;
            animatorHelper.StopAnimation(GrabAnimationKey);
            CooldownManager.RemoveCooldown(onGrabUnit);
            CooldownManager.RemoveCooldown(onThrowUnit);
            CooldownManager.RemoveCooldown(onGrabAnimationEndAction);
            OnStop.TryCall();
        }

        public override void ForceStop()
        {
            animatorHelper.StopAnimation(GrabAnimationKey);
            CooldownManager.RemoveCooldown(onGrabUnit);
            CooldownManager.RemoveCooldown(onThrowUnit);
            CooldownManager.RemoveCooldown(onGrabAnimationEndAction);
            bigBossController.GetBigBossInformer().grabbedUnitOut.gameObject.SetActive(false);
            if (isGrabbedUnit)
            {
                if (!controller.IsDestroyed)
                {
                    // The held unit is respawned only while the boss exists; the flag is cleared
                    // either way.
                    IUnitController unit = SpawnUnitManager.SpawnUnitOnGround(0, controller.GetPosition(), controller.GetTargetBase().IsEnemy, currentGrabbedUnitLvl);
                    TargetManager.AddUnit(unit);
                }
                isGrabbedUnit = false;
            }
        }
        public void SetGrabbedUnit(IUnitController unit)
        {
            this.currentGrabbedUnit = unit;
        }

        public void SetTarget(ITargetBase target)
        {
            this.target = target;
        }
	}
}
