/*
 * First tutorial step, reported as Comix1, which starts a PvE battle once the player's planet has
 * loaded. Init runs the battle setup at once and also subscribes a one-shot handler to
 * GameManager.OnAfterPlanetLoaded. That handler opens the tutorial window and, two seconds later,
 * reconnects Google Play through the settings window. Both delays run as coroutines on
 * MainMenuController, since the step is not a MonoBehaviour. The step does not advance on click,
 * and its successor is an injected TutorialStep2.
 */
using System.Collections;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.PopupSrc;
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStep1 : BaseTutorialStep 
    {
        [IoC.Inject]
        public ru.albevex.orbix.world.managers.IPvpStreamManager PvpStreamManager {
            protected get;
            set;
        }

        [IoC.Inject]
        public IManaGeneratorManager ManaGeneratorManager { protected get; set; }

        /// <summary>
        /// Set once the battle setup has run, so further Init calls and planet loads do not start a
        /// second battle.
        /// </summary>
        bool isLoaded = false;

        public TutorialStep1()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStep2 step = new TutorialStep2();
            Container.Inject(step);
            return step;
        }

        public override void Init()
        {
            if (isLoaded)
            {
                return;
            }
            // Runs the battle setup right away; the event handler below deals only with the window
            // and the Google Play login, not the battle.
            AfterPlanetLoaded();
            GameManager.OnAfterPlanetLoaded += AfterPlanetLoaded2;
        }

        void AfterPlanetLoaded2()
        {
            // Unsubscribes first, so the handler runs once per subscription.
            GameManager.OnAfterPlanetLoaded -= AfterPlanetLoaded2;
            MainMenuController.Instance.ChangeState(MainMenuState.WindowTutorial, true, false);
            MainMenuController.Instance.StartCoroutine(ConnectGoogle());
        }

        private IEnumerator ConnectGoogle()
        {
            yield return new WaitForSeconds(2f);
            // Disconnects before logging in, so the login starts from a signed-out state.
            rootContext.SettingsWindow.GoogleDisconect();
            rootContext.SettingsWindow.LoginGooglePlay();
        }
        
        void AfterPlanetLoaded()
        {
            // Returns without setting isLoaded, so a later Init call can still run the setup once
            // the game is no longer loading in battle.
            if (GameManager.LoadingInBattle)
            {
                return;
            }
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            // Sets the attack mode to plain PvP, with missions and PvP-by-id both off.
            AttackManager.IsPVP = true;
            AttackManager.IsMissions = false;
            AttackManager.IsPVPById = false;

            ManaGeneratorManager.Init();
            MainMenuController.Instance.StartCoroutine(StartPVE());
        }

        private IEnumerator StartPVE()
        {
            yield return new WaitForSeconds(2f);
            PvpStreamManager.StartBattlePvE();
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.Comix1;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            return true;
        }

        public override void SetArrowInShop(ShopPageContext page)
        {
        }

        public override void SetArrowInPopUpBtn(PopupButtonBase btn)
        {

        }

        public override void OnBuildingUpgradeStart(BuildingType type)
        {
            
        }

        public override void OnBuildingUpgradeEnd(BuildingType type)
        {
            
        }

        public override void OnBuildingCreateEnd(BuildingType type)
        {
            
        }

        public override ShopContext.ProductType OpenShopPageType()
        {
            return ShopContext.ProductType.DefenseBuilding;
        }

        /// <summary>
        /// For example, a VersionTutorial() of 1 returns false at once; otherwise a profile with 0
        /// cups and a current planet holding exactly 2 buildings returns true, while 3 buildings
        /// returns false. Buildings come from Profiles.CurrentPlanet, not from playerProfile.
        /// </summary>
        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            if (TutorialController.VersionTutorial() == 1)
            {
                return false;
            }
            var buildings = Profiles.CurrentPlanet.GetBuildings<IBuilding>();
            if (playerProfile.Cups == 0 && buildings.Count == 2)
            {
                return true;
            }
            return false;
        }

        public override void OnBuildingPlayAttackTownHall()
        {
        }

        public override void OnTryUseCard()
        {
        }
    }
}
