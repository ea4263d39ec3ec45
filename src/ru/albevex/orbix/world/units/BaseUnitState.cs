using Assets.Common.Extensions;
using IoC;
using Albevex.Common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// Common base for unit states: holds the controller, animator and stop callback.
    /// </summary>
    public abstract class BaseUnitState : IUnitState
    {
        #region Injectables

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public ITestLogger TestLogger { protected get; set; }

        #endregion

        protected IUserPlanet UserPlanet { get { return Profiles.CurrentPlanet; } }

        protected IBattleController controller;
        protected IUnitController unitController;
        protected IAnimatorHelper animatorHelper;
        
        #region State region

        public abstract void Start();
        public abstract void Update();
        public abstract void ForceStop();


        /// <summary>
        /// (1,1) serves as the "not cached" marker. A planet centre at exactly (1,1) would be
        /// looked up every time.
        /// </summary>
        private Vector2 CacheCenter = Vector2.one;
        protected Vector2 GetPlanetCenter()
        {
            if (CacheCenter.x == 1 && CacheCenter.y == 1)
            {
                CacheCenter = Profiles.CurrentPlanet.GetCenter();
            }
            return CacheCenter;
        }

        /// <summary>
        /// Начальная инициализация состояния юнита.
        /// По-умолчанию устанавливает контроллер. Если у юнита анимированный контроллер устанавливаем его.
        /// </summary>
        /// <param name="battleController"></param>
        public virtual void Initialize(IBattleController battleController)
        {
            controller = battleController;
            // This is null for controllers that are not units, such as buildings. Code using
            // unitController assumes a unit.
            unitController = controller as IUnitController;
            animatorHelper = controller.GetAnimatorHelper();
        }

        #endregion

        /// <summary>
        /// The state cleans up first, then notifies its owner, so the owner can start the next
        /// state on a finished one.
        /// </summary>
        protected virtual void Stop()
        {
            ForceStop();
            OnStop.TryCall();
        }

        /// <summary>
        /// CallBack, срабатывает при остановки состояния unitState во время атаки, во время движения, во время бега.
        /// Состояние закончило свою работу. Например может понадобиться запустить новое состояние.
        /// </summary>
        public System.Action OnStop { get; set; }
    }
}
