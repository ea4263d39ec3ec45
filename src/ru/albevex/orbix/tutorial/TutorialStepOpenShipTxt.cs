/*
 * Takes the player from the attack menu into a ship's info window and back again. ChangeMenu
 * points an arrow at the first ship item on the generated attack page. OnOpenShipInfo moves the
 * arrow to the clickable element of the ship info page. IsAvailableMenuBack then moves the arrow
 * back or ends the step, depending on the screen being left. The step finishes when the player
 * backs out of OpenShep: TutorialController.NextStep is called and an injected
 * TutorialStepPlayAttack follows. Menu transitions are limited to AttackMenu, and going back from
 * AttackMenu is refused.
 */
namespace ru.albevex.orbix.tutorial
{
    using UnityEngine;
    using ru.albevex.orbix.world.common;

    public class TutorialStepOpenShipTxt : BaseTutorialStep
    {
        public TutorialStepOpenShipTxt()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepPlayAttack obj = new TutorialStepPlayAttack();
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
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComixOpenShipTxt"), 15, false);
        }

        /// <summary>
        /// The left menu and the dialog object are switched on again after the blanket disable. The
        /// arrow uses ships[0], so this relies on the attack page holding at least one
        /// ShipsItemViewBinding.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.LeftMenu, true);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);


            var attackPage = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.AttackMenu);
            var ships = attackPage.GetComponentsInChildren<ShipsItemViewBinding>();

            mmController.Comix.ShowTweenArrow(ships[0].gameObject, false, false, true);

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

        public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn)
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
        /// GetComponentInChildren returns the first NguiOnClickBinding under the ship info page,
        /// and that object receives the arrow.
        /// </summary>
        public override void OnOpenShipInfo()
        {
            var shipInfo = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.WindowSpaceshipInfo);
            var openInfoBtn = shipInfo.GetComponentInChildren<NguiOnClickBinding>();

            mmController.Comix.ShowTweenArrow(openInfoBtn.gameObject, false, true, false);
        }

        /// <summary>
        /// Entering OpenShep only hides the dialog object. The step advances later, when the player
        /// goes back from OpenShep.
        /// </summary>
        public override void ChangeMenuTo(MainMenuState NewState)
        {
            if (NewState == MainMenuState.OpenShep)
            {
                this.mmController.ChackStartControl(this.mmController.Comix.gameObject, false);
            }
        }

        /// <summary>
        /// The checks run in order, and only AttackMenu returns false. Example: going back from
        /// WindowSpaceshipInfo returns true and puts the arrow back on the first ship. Going back
        /// from OpenShep hides the dialog, calls NextStep and still returns true.
        /// </summary>
        public override bool IsAvailableMenuBack(MainMenuState CurrentState)
        {
            if (CurrentState == MainMenuState.AttackMenu)
            {
                return false;
            }

            if (CurrentState == MainMenuState.WindowSpaceshipInfo)
            {
                var attackPage = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.AttackMenu);
                var ships = attackPage.GetComponentsInChildren<ShipsItemViewBinding>();
                mmController.Comix.ShowTweenArrow(ships[0].gameObject, false, false, true);
            }

            if (CurrentState == MainMenuState.OpenShep)
            {
                mmController.ChackStartControl(mmController.Comix.gameObject, false);
                this.TutorialController.NextStep();
            }


            return true;
        }

        /// <summary>
        /// Returns false for every target state except AttackMenu.
        /// </summary>
        public override bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            return NewState == MainMenuState.AttackMenu;
        }

        public override void OnBuildingPlayAttackTownHall()
        {
            Debug.LogError(1);
        }

        public override void OnTryUseCard()
        {

            Debug.LogError(2);
        }
    }
}
