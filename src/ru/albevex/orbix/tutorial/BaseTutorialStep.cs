/*
 * Defines the contract each tutorial step implements, along with the services steps share.
 * Services arrive through [IoC.Inject] properties, so a step works only after a container has
 * injected it. Concrete steps build their successor in GetNextstep and pass it to Container.Inject
 * before returning it. Virtual members supply defaults: no attack, not a starting step, every menu
 * transition and back move allowed, and a fixed set of popup buttons. Abstract members are the
 * per-step hooks for comics, menus, shop arrows and building events.
 */
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using src;
using src.Interfaces;
using SecureStringPref = ru.albevex.hec.prefs.SecureStringPref;
using UnityEngine;
using ru.albevex.orbix.world.model.buildings;
using System;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public abstract class BaseTutorialStep : ITutorialStep
    {
        /// <summary>
        /// Reads the MainMenuController singleton on every access instead of caching it, so a step
        /// always sees whichever instance currently exists.
        /// </summary>
        protected MainMenuController mmController
        {
            get
            {
                return MainMenuController.Instance;
            }
        }

        /// <summary>
        /// Likewise resolves through RootModel.instance on every access.
        /// </summary>
        protected RootContext rootContext
        {
            get
            {
                return RootModel.instance.rootContext;
            }
        }

        /// <summary>
        /// Public setters let the container fill these properties, and subclasses read them through
        /// the protected getters.
        /// </summary>
        [IoC.Inject]
        public IGameManager GameManager { protected get; set; }

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        [IoC.Inject]
        public IInputManager InputManager { protected get; set; }

        [IoC.Inject]
        public IBuilderManager BuilderManager { protected get; set; }

        [IoC.Inject]
        public IAttackManager AttackManager { protected get; set; }

        [IoC.Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [IoC.Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        [IoC.Inject]
        public IHintsController HintsController { protected get; set; }

        [IoC.Inject]
        public ISectorUIManager SectorUIManager { protected get; set; }

        [IoC.Inject]
        public ISoundManager SoundManager { protected get; set; }

        [IoC.Inject]
        public IEnvironmentManager EnvironmentManager { protected get; set; }

        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [IoC.Inject]
        public IoC.IContainer Container { protected get; set; }

        [IoC.Inject]
        public ITutorialController TutorialController { protected get; set; }

        [IoC.Inject]
        public ITargetManager TargetManager { protected get; set; }

        [IoC.Inject]
        public MainConnection MainConnection { protected get; set; }

        [IoC.Inject]
        public IShipsManager ShipsManager { protected get; set; }

        /// <summary>
        /// Builds a new list on each call, so a caller may change the result without affecting
        /// other steps; a step that overrides this changes the set for itself only.
        /// </summary>
        public virtual List<System.Type> GetAvailablePopUpBtns()
        {
            return new List<Type>()
            {
                typeof(PopupButtonInfo),
                typeof(PopupButtonTrain),
                typeof(PopUpOpenDeckSetting),
                typeof(PopupButtonBarracks),
                typeof(PopupButtonAlchemist),
                typeof(PopupButtonConfirmNewBuilding),
                typeof(PopupButtonFinishNow)
            };
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// With this default of false, a step is picked as the starting step only if it overrides
        /// the check, as TutorialStep1 does.
        /// </summary>
        public virtual bool IsStartThisStep(IUserProfile playerProfile)
        {
            return false;
        }

        /// <summary>
        /// By default a step allows every menu transition and every back move.
        /// </summary>
        public virtual bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            return true;
        }

        public virtual void ChangeMenuTo(MainMenuState NewState)
        {

        }

        public virtual void OnOpenShipInfo()
        {

        }

        public virtual bool IsAvailableMenuBack(MainMenuState CurrentState)
        {
            return true;
        }

        /// <summary>
        /// Attacking is blocked by default, and a step must override this to permit it.
        /// </summary>
        public virtual bool IsAvailableAttack()
        {
            return false;
        }

        public abstract TutorialStepsEnum GetStepType();

        public abstract void OnTerrainUnselected();

        public abstract void ChackComix(TutorialStepsEnum step);

        public abstract void ChangeMenu(TutorialStepsEnum step);

        public abstract bool IsClickNext();

        public abstract BaseTutorialStep GetNextstep();

        public abstract bool IsNextStateBeforeCreateBuilding();

        public abstract bool IsDefaultLogicShopBtnClick(ProductData Data);

        public abstract void SetArrowInShop(ShopPageContext page);

        public abstract void SetArrowInPopUpBtn(PopupButtonBase btn);

        public abstract void OnBuildingUpgradeStart(BuildingType type);

        public abstract void OnBuildingPlayAttackTownHall();

        public abstract void OnTryUseCard();

        public abstract void OnBuildingUpgradeEnd(BuildingType type);

        public abstract void OnBuildingCreateEnd(BuildingType type);

        public abstract ShopContext.ProductType OpenShopPageType();
    }
}
