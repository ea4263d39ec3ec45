using Assets.Attack.Weapons;
using IoC;
using ru.albevex.orbix.attack;
using System;
using UnityEngine;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// Base attack cycle: optional delayed start, then animation, then the hit at the animation
    /// event, then the cooldown, then the next attack. Remaining cooldown time survives a freeze.
    /// </summary>
    public class BaseUnitAttackState : BaseUnitState, IAttackState
    {
        protected ITargetBase target;
        protected Assets.Attack.Weapons.Weapons.WeaponTemplate weapon;

        /// <summary>
        /// Starts at "attacking0". It is reassigned to a random index on each attack animation.
        /// </summary>
        protected string currentAttackAnimation = AttackAnimationKey + 0;
        protected const string AttackAnimationKey = "attacking";

        protected ICooldownItem attackCooldown;
        protected ICooldownItem animationEventAttackCooldown;
        protected ICooldownItem startAfretRandomCooldown;

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        #region Initialize region

        [Inject]
        public IAttackManager AttackManager { protected get; set; }
        [Inject]
        public ISoundManager SoundManager { protected get; set; }

        private int tryAttackCount = 0;
        private float timeAfterFreez = 0;
        private bool isResetTimeAfterFreez = true;

        /// <summary>
        /// Always returns 0 here. Subclasses may override it for a start delay.
        /// </summary>
        protected virtual float GetRandomDurationStartAttack()
        {
            int time = 0;
            return time / 1000f;
        }

        #endregion

        #region State region

        public override void Start()
        {
            if (controller.GetTargetBase().IsUnvailableForAttack)
            {
                Stop();
                return;
            }

            tryAttackCount = 0;
            
            SetWeapon(controller);
            // A time saved by FreezAndForceStop is waited out first, so a pause cannot be used to
            // skip the cooldown.
            if (timeAfterFreez == 0)
            {
                StartAfretRandomCooldown();
            }
            else
            {
                startAfretRandomCooldown = CooldownManager.AddCooldown(timeAfterFreez, null, StartAfretRandomCooldown);
            }
        }

        /// <summary>
        /// Обновляет текущую цель
        /// </summary>
        protected virtual void UpdateCurrentTarget()
        {
            target = controller.CurrentTarget;
        }

        /// <summary>
        /// После случайного времени запускает анимацию атаки
        /// </summary>
        protected virtual void StartAfretRandomCooldown()
        {
            if (controller.GetTargetBase().IsUnvailableForAttack)
            {
                Stop();
                return;
            }

            //Нужно перед анимацией почистить, чтобы не была подвергнуть обстрелу
            //При одновременной работе состояний бега(1) и атаки(2) идет
            //смена цели при пересечении границы 16 секторов. При этом
            //проскакивает 1 кадр и 1-го не делает след переход на атаку.
            //2-й останавливается и цели чистятся.
            //На 3-м цель уже не валидна и юнит останавливается при
            //простое. Хотя ему нужно продолжить атаку.
            UpdateCurrentTarget();

            AnimationEventInformer eventInformer = controller.GetAnimationEventInformer();
            // The handler is added on every start and removed in ForceStop, so each start must be
            // paired with a stop to avoid duplicate handlers.
            eventInformer.OnEndAnimationAction += OnEndAnimationAction;

            if (IsCannotAttack())
            {
                Stop();
                return;
            }

            if (controller is IUnitController)
            {
                controller.ChooseDirection(target.VulnerabilityCenter);
            }
            StartAttackAnim();
        }


        /// <summary>
        /// Назначает возможность атаки для юнита
        /// </summary>
        public void SetWeapon(IBattleController battleController)
        {
            SetWeapon(battleController.GetWeapon());
        }

        /// <summary>
        /// Инициализирует состояние атаки
        /// </summary>
        /// <param name="battleController"></param>
        public override void Initialize(IBattleController battleController)
        {
            SetWeapon(battleController);
            base.Initialize(battleController);
        }

        private void OnEndAnimationAction()
        {
            animatorHelper.SetAnimatorBool(currentAttackAnimation, false);
            animatorHelper.PlayAnimation("idle");
        }

        #endregion
        #region Logic region       

        protected virtual bool IsCannotAttack()
        {
            bool cantAttack = target == null || target.IsUnvailableForAttack || !controller.CanAttack(target);
            // основное тело - юнит не должен гнаться за дальними шедоу гоблинами, лл гарометом
            // this body - unit must not follow to far shadow goblins, carometr
            if (tryAttackCount == 0 && !cantAttack && controller.IsBeTreatedAsPersecution(target))
            {
                float rang = controller.GetAttackRange(target); 
                float us = 2.2f * (target.VulnerabilityRadius + controller.GetTargetBase().VulnerabilityRadius);

                if (rang > us)
                {
                    us = 1.5f * rang;
                }
                var distanse = Vector2.Distance(controller.GetTargetBase().VulnerabilityCenter, target.VulnerabilityCenter);

                // дистанция лучника до цели должна быть больше чем рендж лучника - 
                // оппасно если лучникм, отбегая от цели подбегит к позиции атаки
                // distanse from archer to target must exceed than archer's base range
                // dangerous if arcer would go far from target and this position comes near attack position
                if (distanse < us)
                {
                    return false;
                }
                return true;
            }


            // Otherwise attacking requires a valid target inside the attack distance.
            bool b = cantAttack || !controller.CheckAttackDistance(target);
            return b;
        }

        protected virtual bool IsTargetUnvailable()
        {
            return target == null || target.IsUnvailableForAttack || !controller.CanAttack(target);
        }

        protected virtual void StartAttack()
        {
            attackCooldown = null;
            if (IsCannotAttack())
            {
                Stop();
                return;
            }

            // tryAttackCount is above 0 after the first swing, which turns off the pursuit rule in
            // IsCannotAttack.
            tryAttackCount += 1;
            StartAttackAnim();
        }

        

        /// <summary>
        /// Запуск анимации атаки
        /// </summary>
        protected virtual void StartAttackAnim()
        {
            controller.PlayAttackSound();

            if(IsTargetUnvailable())
            {
                Stop();
                return;
            }

            if (controller.GetAttackAnimationCount() != 0)
            {
                // Picks a random attack animation from AttackRandom. The previous flag is cleared
                // first, so only one is set at a time.
                int i = AttackManager.AttackRandom.Range(0, controller.GetAttackAnimationCount());
                animatorHelper.SetAnimatorBool(currentAttackAnimation, false);
                currentAttackAnimation = AttackAnimationKey + i;
                animatorHelper.SetAnimatorBool(currentAttackAnimation, true);

                if (!controller.IsLoopedAttackAnimation())
                {
                    animatorHelper.PlayAnimation(currentAttackAnimation);    
                    // Damage is dealt at the animation's attack event time, not at its start.
                    // Looped animations hit immediately.
                    animationEventAttackCooldown = CooldownManager.AddCooldown(animatorHelper.GetTimeAttackEvent(currentAttackAnimation), null, Attack);
                }
                else
                {
                    Attack();
                }
            } else
            {
                Attack();
            }
        }

        protected virtual void Attack()
        {
            animationEventAttackCooldown = null;
            if (!IsTargetUnvailable())
            {
                // The cooldown starts before Shoot, so a Shoot that stops the state still has this
                // cooldown removed in ForceStop.
                StartCooldown();
                Shoot();
            } else
            {
                Stop();
            }
        }

        /// <summary>
        /// Устанавливает новый cooldown-таймер для атаки
        /// </summary>
        protected virtual void StartCooldown()
        {
            attackCooldown = CooldownManager.AddCooldown(controller.GetAttackSpeed(), null, OnAfterAttack);
        }

        
        /// <summary>
        /// Действие по истечению cooldown-таймера
        /// </summary>
        protected virtual void OnAfterAttack()
        {
            // The next attack starts before the target is reconsidered. TestChangeTarget may then
            // stop it for a better target.
            StartAttack();

            if (controller.IsTryChangeTargetInAttackState())
            {
                bool controllerIsUnit = false;
                if (controller.CurrentTarget != null && !controller.CurrentTarget.IsUnvailableForAttack)
                {
                    controllerIsUnit = controller.CurrentTarget is IUnitController;

                }
                // Only a state whose current target is not an available unit looks for a better
                // one. This lets buildings yield to units.
                if (!controllerIsUnit)
                {
                    TestChangeTarget();
                }
            }
        }

        /// <summary>
        /// Тестируем получилось ли уже найти лучшую цель. 
        /// Необходимо для правильного приоритечного выбора между постройками и юнитами
        /// </summary>
        protected virtual void TestChangeTarget()
        {
            if (controller.TestChangeTarget())
            {
                Stop();
                controller.EnterState<FindTargetState>();
            }
        }

        /// <summary>
        /// Нанесение урона
        /// </summary>
        protected virtual void Shoot()
        {
            if(controller == null || this.controller.View == null)
            {
                Debug.LogWarning("Shoot controller.View == null type ="+controller.GetType());
                ForceStop();
                return;
            }

            // The references are logged one by one to show which one is null, and the exception is
            // then rethrown.
            try
            {
                weapon.ShootAt(target, controller.View.bulletOut.transform.position);
            } catch(Exception)
            {
                
                Debug.LogError(controller);
                Debug.LogError(controller.View);
                Debug.LogError(controller.View.bulletOut);
                Debug.LogError(controller.View.bulletOut.transform);
                throw;
            }
        }

        #endregion


        #region Update region

        public override void Update()
        {
        }

        /// <summary>
        /// Устанавливает новую цель для атаки
        /// </summary>
        /// <param name="targetBase"></param>
        public void SetTarget(ITargetBase targetBase)
        {
            target = targetBase;
        }

        protected void SetWeapon(Assets.Attack.Weapons.Weapons.WeaponTemplate weapon)
        {
            this.weapon = weapon;
        }

        protected virtual void StopAttackAnimation()
        {
            for (int i = 0; i < controller.GetAttackAnimationCount(); ++i)
            {
                animatorHelper.SetAnimatorBool(AttackAnimationKey + i, false);
            }
        }
        public override void ForceStop()
        {
            if (controller.GetAnimationEventInformer() != null)
            {
                controller.GetAnimationEventInformer().OnEndAnimationAction -= OnEndAnimationAction;
            }

            // All three timers are cleared, so no callback can fire after the state ends.
            CooldownManager.RemoveCooldown(attackCooldown);
            CooldownManager.RemoveCooldown(startAfretRandomCooldown);
            CooldownManager.RemoveCooldown(animationEventAttackCooldown);

            startAfretRandomCooldown = null;
            attackCooldown = null;
            animationEventAttackCooldown = null;

            StopAttackAnimation();
            // During a freeze the saved time is kept for the next Start.
            if (isResetTimeAfterFreez)
            {
                timeAfterFreez = 0;
            }
        }

        /// <summary>
        /// Принудительно останвливаем состояние, фиксируем время до атаки,
        /// чтобы при возобновлении времени выждать, оставшееся время
        /// </summary>
        public void FreezAndForceStop()
        {
            // The remaining attack cooldown takes precedence over the start delay.
            if (attackCooldown != null)
            {
                timeAfterFreez = attackCooldown.GetTimeLeft();
            }
            else if (startAfretRandomCooldown != null)
            {
                timeAfterFreez = startAfretRandomCooldown.GetTimeLeft();
            }
            isResetTimeAfterFreez = false;
            ForceStop();
            isResetTimeAfterFreez = true;
        }

        #endregion
    }
}
