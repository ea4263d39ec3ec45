/*
 * Base behaviour for moving a unit along the planet surface on the x axis. Start injects
 * dependencies and picks an Animator-based helper when anim is assigned, otherwise the legacy
 * helper over anim1. StartAction turns toward the current target, switches on the walking bool,
 * computes velocity and sets isMoving. From then on each FixedUpdate calls the subclass's
 * ChangeVelocity. Direction is ±1, and flipping it also rotates the object 180° about y.
 * SetUnitData must run before StartAction, or the speed stays 0.
 */
using System;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.model;
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.units
{
    public abstract  class UnitMoveState : MonoBehaviour, IUnitMoveState
    {
        #region Fields
        /// <summary>
        /// Only x is ever set: direction times movementSpeed.
        /// </summary>
        protected Vector2 velocity;
        protected bool isMoving = false;
        public Rigidbody2D rigidbodyGO;
        protected float yRotation = 0;
        /// <summary>
        /// Units start facing -1. ChooseDirection flips this only when the target lies the other
        /// way.
        /// </summary>
        protected int direction = -1;

        protected GameObject currentGameObject;

        protected const string WalkingAnimationKey = "walking";
        protected IAnimatorHelper animatorHelper;

        protected UnitData unitData;
        protected ITargetBase currentTarget;
        protected float movementSpeed;
        /// <summary>
        /// Scales the configured speed. For example, MovementSpeed 3 becomes 75.
        /// </summary>
        private const float MovementSpeedCoef = 25;
        public Animator anim;
        public Animation anim1 = null;


        [Inject]
        public IProfiles Profiles { protected get; set; }
        [Inject]
        public IAttackManager AttackManager { protected get; set; }
        protected ITargetBase currentUnitAsTarget;
        #endregion

        #region Props

        public System.Action OnActionStarted { get; set; }
        public System.Action OnActionStopped { get; set; }
        public Action OnUpdate { get; set; }


        protected virtual string GetAnimationKey()
        {
            return WalkingAnimationKey;
        }
        #endregion
        #region Methods

        protected void GetCurrentSector(bool isStart = false)
        {
            if (currentUnitAsTarget == null)
            {
                return;
            }
        }

        public void SetUnitData(UnitData unitData)
        {
            this.unitData = unitData;
            // The speed is fixed at this call. Changing unitData afterwards has no effect until
            // SetUnitData is called again.
            movementSpeed = unitData.MovementSpeed * MovementSpeedCoef;
        }

        /// <summary>
        /// The helper exists only after Start, so movement calls made earlier have no helper to
        /// animate with.
        /// </summary>
        protected virtual void Start()
        {
            MonoInjection.Inject(this);
            currentGameObject = gameObject;
            if (anim != null)
            {
                animatorHelper = new AnimatorHelper(anim);
            }
            else
            {
                animatorHelper = new AnimatorHelperLegacy(anim1);
            }
        }

        /// <summary>
        /// Запуск Движения
        /// </summary>
        public virtual void StartAction()
        {

            // With no target there is nowhere to walk, so the state stops itself and fires
            // OnActionStopped instead.
            if (currentTarget == null)
            {
                StopAction();
                return;
            }

            // Выбираем направление
            ChooseDirection(currentTarget.VulnerabilityCenter);

            // Анимации
            animatorHelper.SetAnimatorBool(GetAnimationKey(), true);

            // Высчитываем velocity
            UpdateVelocity();
            isMoving = true;
            OnActionStarted.TryCall();
        }
        /// <summary>
        /// Обновление Скорости в зависимости от направления
        /// </summary>
        protected void UpdateVelocity()
        {
            float newX = direction * movementSpeed;
            velocity = new Vector2(newX, 0);
        }

        /// <summary>
        /// Приостановка движения
        /// </summary>
        public virtual void StopAction()
        {
            // Physics velocity is zeroed here, while isMoving=false stops FixedUpdate from
            // applying velocity again.
            animatorHelper.SetAnimatorBool(GetAnimationKey(), false);
            if (rigidbodyGO != null)
            {
                rigidbodyGO.velocity = Vector2.zero;
            }
            isMoving = false;
            OnActionStopped.TryCall();
        }
        /// <summary>
        /// Вычисление Движения по ФизФрэйму
        /// </summary>
        protected virtual void FixedUpdate()
        {
            Move();
        }

        /// <summary>
        /// Двигаемся
        /// </summary>
        protected virtual void Move()
        {
            if (isMoving)
            {
                ChangeVelocity();
            }
        }
        protected abstract void ChangeVelocity();

        public bool IsInMoving()
        {
            return isMoving;
        }

        public void SetTarget(ITargetBase target)
        {
            currentTarget = target;
            // A dying target is still stored but does not change the facing.
            if (currentTarget != null && !currentTarget.IsUnvailableForAttack)
            {
                ChooseDirection(currentTarget.VulnerabilityCenter);
            }
        }

        public int GetDirection()
        {
            return direction;
        }

        public virtual void Reinitialize()
        {
            
        }

        public void ChooseDirection(Vector2 targetPos)
        {
            // DeltaAngle gives the signed shortest difference in degrees. For an own angle of 10
            // and a target at 40, the delta is 30, so newDir is -1. Mathf.Sign(0) is 1, so a delta
            // of 0 also gives -1.
            float angleOwn = Profiles.CurrentPlanet.GetAngleByCoords(transform.position);
            float angleTarget = Profiles.CurrentPlanet.GetAngleByCoords(targetPos);
            float angleDelta = Mathf.DeltaAngle(angleOwn, angleTarget);
            int newDir =(int) -Mathf.Sign(angleDelta);
            if (newDir != direction)
            {
                // There are only two directions, so any mismatch is fixed by a single flip.
                ChangeDirection();
                UpdateVelocity();
            }

        }


        public virtual void ChangeDirection()
        {
            direction *= -1;
            // yRotation grows by 180 on each flip, alternating the facing between the two sides.
            yRotation += 180;
            currentGameObject.transform.localRotation = Quaternion.Euler(currentGameObject.transform.localRotation.x, yRotation, currentGameObject.transform.localRotation.z);
            UpdateVelocity();
        }
        #endregion
    }
}
