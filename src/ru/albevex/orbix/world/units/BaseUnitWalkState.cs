/*
 * Shared base for unit walk states. Initialize caches the root transform, turns unit speed into
 * per-fixed-step amounts and takes a unique unit number. Start takes the controller's current
 * target, starts the walking animation and faces the target; subclasses move the unit in Update
 * and call Stop when done. Stop does not finish while a moving target is still out of range: it
 * runs Start again, so the unit keeps chasing.
 */
using IoC;
using Albevex.Common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public abstract class BaseUnitWalkState : BaseUnitState, IWalkState
    {
        protected Transform transform;
        protected float movementSpeed;
        protected float speedY;
        protected ITargetBase target;
        protected int fixedUpdateCount;
        protected int fixedUpdateCountForHeight;

        protected const string WalkingAnimationKey = "walking";

        /// <summary>
        /// Row size used to spread flying units over heights by their unit number.
        /// </summary>
        protected const int MaxRowCount = 15;

        protected float stepY;
        protected float restAngle;
        protected float restHeight;

        /// <summary>
        /// True only on the Update in which SectorIndex differs from the last one seen; the -1
        /// start makes the first Update count as a change.
        /// </summary>
        protected bool isSectorChanged = false;
        protected int currentSectorIndex = -1;

        #region Injectables

        [Inject]
        public IAttackCacheManager AttackCacheManager { protected get; set; }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject] public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public ITestLogger TestLogger { protected get; set; }

        #endregion

        protected virtual int currentUnitNumber { get; set; }

        #region Initialized region

        public float TargetHeight { get; set; }

        public override void Initialize(IBattleController battleController)
        {
            base.Initialize(battleController);

            transform = controller.GetRootGameObject().transform;
            GetMovementSpeed();
            GetSpeedY();
            currentUnitNumber = AttackManager.GetUnitUniqueId();
        }

        /// <summary>
        /// Устанавливает скорость бегуна, если у контроллера она измениться
        /// </summary>
        public void BindMovementSpeed()
        {
            GetMovementSpeed();
        }
        protected virtual void GetMovementSpeed()
        {
            var uc = controller as IUnitController;
            if (uc != null)
            {
                // Speed per fixed step: MovementSpeed times fixedDeltaTime times the speed
                // multiplier. For 30, 0.02 and 1 that is 0.6 per step. Controllers that are not
                // units keep 0.
                movementSpeed = (uc.GetUnitData().MovementSpeed / ((1 / Time.fixedDeltaTime))) * controller.GetSpeedMultiplier();
            }
        }
        protected virtual void GetSpeedY()
        {
            // Arc length of one angular step on the sector radius; 0.6 degrees on radius 100 gives
            // about 1.05.
            speedY = movementSpeed * Mathf.PI * UserPlanet.GetSectorsRadius() / 180;
        }

        #endregion

        #region Conditional region       

        protected virtual bool CheckWalkCondition()
        {
            if (target == null || target.IsUnvailableForAttack)
            {
                Stop();
                return false;
            }

            // A moving target that is already within attack distance ends the walk.
            if (target.IsDynamic && controller.CheckAttackDistance(target))
            {
                Stop();
                return false;
            }
			
            return true;
        }

        public void SetTarget(ITargetBase targetBase)
        {
            target = targetBase;
        }

        protected virtual void InitTarget()
        {
            target = controller.CurrentTarget;
        }

        #endregion

        #region State region

        public override void Start()
        {
            InitTarget();

            if (target == null || target.IsUnvailableForAttack)
            {
                Stop();
                return;
            }

            animatorHelper.SetAnimatorBool(WalkingAnimationKey, true);

            unitController.ChooseDirection(target.VulnerabilityCenter);
        }

        private void UpdateCurrentSector()
        {
            int targetSectorIndex = ((controller as IUnitController).SectorIndex);
            // Compares against the sector recorded last time; isSectorChanged holds for just this
            // Update.
            if (targetSectorIndex != currentSectorIndex)
            {
                isSectorChanged = true;
                currentSectorIndex = targetSectorIndex;
            }
            else
            {
                isSectorChanged = false;
            }
        }

        public override void Update()
        {
            UpdateCurrentSector();
        }

        public override void ForceStop()
        {
            if (target != null && !target.IsUnvailableForAttack)
            {
                unitController.ChooseDirection(target.VulnerabilityCenter);
            }
            animatorHelper.SetAnimatorBool(WalkingAnimationKey, false);
        }

        protected virtual bool IsStartAfterStop()
        {
            // Restart only while the target is out of attack distance; subclasses can override
            // this to always finish.
            return !(controller.CheckAttackDistance(target));
        }

        protected override void Stop()
        {
            // For a moving, available target still out of range, Start runs again instead of
            // stopping, so OnStop is not raised.
            if (target != null && target.IsDynamic && !target.IsUnvailableForAttack)
            {
                if (IsStartAfterStop())
                {
                    Start();
                    return;
                }
            }

            base.Stop();
        }

        #endregion


    }
}
