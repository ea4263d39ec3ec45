/*
 * Leads the player into a first PvP battle and pauses it to teach how to play a card. Outside
 * battle, ChangeMenu and ChangeMenuTo put an arrow on the PvP button of the attack page, or on the
 * left-menu attack item, and hide it once opponent search starts. In battle,
 * OnBuildingPlayAttackTownHall pauses the fight through the injected PvpConnectionController,
 * locks camera rotation, preselects a card and starts a delayed swipe hint. OnTryUseCard reverses
 * those changes once, guarded by isUseCard. IsStartThisStep requires the rename counter at its
 * start value, five buildings and no loaded ships.
 */
namespace ru.albevex.orbix.tutorial
{
    using IoC;
    using System.Collections;
    using ru.albevex.orbix.network.Soket;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.managers;
    using ru.albevex.orbix.world.model;
    using System.Collections.Generic;
    using System.Linq;
    using ru.albevex.orbix.world.model.buildings;
    using src.PopupSrc;
    using UnityEngine;
    using ru.albevex.orbix.settings;

    public class TutorialStepPlayAttack : BaseTutorialStep
    {
        /// <summary>
        /// Set by the container when a previous step's GetNextstep injects this instance. The
        /// getter is private, so only this class reads it.
        /// </summary>
        [Inject]
        public IPvpConnectionController PvpConnectionController
        {
            private get;
            set;
        }

        /// <summary>
        /// Makes OnTryUseCard run its restore logic once per pause. OnBuildingPlayAttackTownHall
        /// sets it back to false.
        /// </summary>
        private bool isUseCard = false;


        public TutorialStepPlayAttack()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepChangeNameComix obj = new TutorialStepChangeNameComix();
            this.Container.Inject(obj);
            return obj;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.FirstAttack;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialStepPlayAttack"), 15, false);
        }

        /// <summary>
        /// The arrow target depends on the state at call time. Example: in WindowSpaceshipInfo the
        /// first branch fails, so the arrow goes on LeftMenuAttack, and then Back is called twice.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.LeftMenu, true);
            this.mmController.ChackStartControl(this.mmController.ShopBtn, true);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);

            if (mmController.CurrentState == MainMenuState.AttackMenu)
            {
                var attackPage = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.AttackMenu);
                // The child path WindowBg/btnPvp/btn has to exist, because Transform.Find returns
                // null for a missing child.
                var button = attackPage.transform.Find("WindowBg").Find("btnPvp").Find("btn");
                mmController.Comix.ShowTweenArrow(button.gameObject, false, true, false);
            }
            else
            {
                mmController.Comix.ShowTweenArrow(mmController.LeftMenuAttack, false, true, false);
            }


            if (mmController.CurrentState == MainMenuState.WindowSpaceshipInfo)
            {
                mmController.Back();
                mmController.Back();
            }
        }


        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
        }
        public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data)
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

        public override bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            return NewState == MainMenuState.AttackMenu;
        }

        /// <summary>
        /// The two checks are independent. Starting SearchOpponent hides the dialog and the arrow;
        /// returning to AttackMenu puts the arrow back on the PvP button.
        /// </summary>
        public override void ChangeMenuTo(MainMenuState NewState)
        {
            if (NewState == MainMenuState.SearchOpponent)
            {
                mmController.ChackStartControl(mmController.Comix.gameObject, false);
                mmController.Comix.HideTweenArrow();
            }


            if (NewState == MainMenuState.AttackMenu)
            {
                var attackPage = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.AttackMenu);
                var button = attackPage.transform.Find("WindowBg").Find("btnPvp").Find("btn");
                mmController.Comix.ShowTweenArrow(button.gameObject, false, true, false);
            }
        }

        /// <summary>
        /// Going back from the attack menu is refused; every other state may go back.
        /// </summary>
        public override bool IsAvailableMenuBack(MainMenuState CurrentState)
        {
            if (CurrentState == MainMenuState.AttackMenu)
            {
                return false;
            }

            return true;
        }


        public override bool IsAvailableAttack()
        {
            return true;
        }

        /// <summary>
        /// Example: with RenameAct equal to COUNT_START_RENAME, five buildings on
        /// Profiles.CurrentPlanet and every ship empty, the result is true. Four or six buildings,
        /// or one loaded ship, give false.
        /// </summary>
        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            if (GameManager.RenameAct != Settings.COUNT_START_RENAME)
            {
                return false;
            }

            var buildings = Profiles.CurrentPlanet.GetBuildings<IBuilding>();
            if (buildings.Count == 5)
            {
                var ships = ShipsManager.GetShips().Where(x => x.isEmpty == false).ToList();
                if (ships.Count == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Waits 0.5 seconds and then hides the smiles button and shows the swipe hint from the
        /// card's start transform. It runs through mmController.StartCoroutine, so it is driven by
        /// that component.
        /// </summary>
        private IEnumerator ShowFingerSwipeAnim()
        {
            yield return new WaitForSeconds(0.5f);

            rootContext.AttackPVP.ShowSmilesBtn = false;
            mmController.Comix.ShowCardFingerSwipeOne(RootModel.instance.rootContext.AttackPVP.CardFromPosTransform);
        }

        /// <summary>
        /// Clears isUseCard, shows the dialog with localized text, stops camera rotation, pauses
        /// the battle, selects card 1 and then starts the delayed swipe hint.
        /// </summary>
        public override void OnBuildingPlayAttackTownHall()
        {
            isUseCard = false;
            mmController.Comix.gameObject.SetActive(true);
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComixFirstAttack"), 1, false);

            var rotater = Camera.main.GetComponent<InertiaExponentialRotater>();
            rotater.IsRotateble = false;

            PvpConnectionController.PauseBattle();

            RootModel.instance.rootContext.AttackPVP.AvailableCard.SelectItem(1);
            RootModel.instance.rootContext.AttackPVP.ShowSmilesBtn = false;
            mmController.StartCoroutine(ShowFingerSwipeAnim());
        }

        /// <summary>
        /// Undoes what OnBuildingPlayAttackTownHall changed: it hides the dialog, restores camera
        /// rotation, shows the smiles button and resumes the battle. Repeated calls return early
        /// until isUseCard is cleared again.
        /// </summary>
        public override void OnTryUseCard()
        {
            if (isUseCard)
            {
                return;
            }

            isUseCard = true;

            mmController.Comix.Hide();

            var rotater = Camera.main.GetComponent<InertiaExponentialRotater>();
            rotater.IsRotateble = true;

            RootModel.instance.rootContext.AttackPVP.ShowSmilesBtn = true;

            PvpConnectionController.ResumeBattle();
        }
    }
}
