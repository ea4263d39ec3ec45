/*
 * Points the player at the attack entry of the left menu and waits for the menu to reach the
 * attack screen. IsAllowTransitionMenu accepts only AttackMenu. ChangeMenuTo calls
 * TutorialController.NextStep when that state is reached. GetNextstep then chooses the follow-up
 * from the ship list in ShipsManager: if any ship is not empty, the player is taken through the
 * ship info step, otherwise straight to the battle step. Either choice is injected before it is
 * returned. The dialog stays hidden, and the remaining hooks do nothing or return defaults.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.managers;
    using ru.albevex.orbix.world.model;
    using System.Linq;

    public class TutorialStepFirstAttack : BaseTutorialStep
    {
        public TutorialStepFirstAttack()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        /// <summary>
        /// Example: ships [empty, loaded] filter to one entry, so TutorialStepOpenShipTxt is kept.
        /// All ships empty filter to zero, so TutorialStepPlayAttack replaces it. Only one of the
        /// two objects is injected and returned.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            BaseTutorialStep retrunStep = new TutorialStepOpenShipTxt();

            var ships = ShipsManager.GetShips().Where(x => x.isEmpty == false).ToList();

            if (ships.Count == 0)
            {
                retrunStep = new TutorialStepPlayAttack();
            }

            this.Container.Inject(retrunStep);
            return retrunStep;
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
            this.mmController.Comix.Hide();
        }

        /// <summary>
        /// The left menu is re-enabled after the blanket disable, and the arrow is placed on its
        /// attack item. The shop button is activated with SetActive directly rather than through
        /// ChackStartControl.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.LeftMenu, true);

            this.mmController.Comix.ShowTweenArrow(mmController.LeftMenuAttack, false, true, false);
            this.mmController.ShopBtn.SetActive(true);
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

        public override void OnBuildingPlayAttackTownHall()
        {
        }

        public override void OnTryUseCard()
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
        /// Returns false for every target state except AttackMenu.
        /// </summary>
        public override bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            return NewState == MainMenuState.AttackMenu;
        }

        /// <summary>
        /// Reaching AttackMenu completes this step. Any other new state leaves the step where it
        /// is.
        /// </summary>
        public override void ChangeMenuTo(MainMenuState NewState)
        {
            if (NewState == MainMenuState.AttackMenu)
            {
                this.TutorialController.NextStep();
            }
        }
    }
}
