/*
 * Shows the name input box as the only element that ChangeMenu switches on. ChackComix hides the
 * character dialog, and ChangeMenu turns every start control off, including the dialog object,
 * before opening the name box. IsClickNext returns false, so a click on the dialog does not
 * advance this step; the move forward has to come from outside this class. When it does,
 * GetNextstep builds a TutorialStepFinish and injects it before returning it. The other overrides
 * keep default shop handling, fix the shop page to defense buildings, and ignore building, terrain
 * and card events.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepChangeName : BaseTutorialStep
    {
        public TutorialStepChangeName()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        /// <summary>
        /// The step is passed to Container.Inject before it is returned, so its injected members
        /// are set before the caller starts it.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepFinish obj = new TutorialStepFinish();
            this.Container.Inject(obj);
            return obj;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.ChangeName;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {

            this.mmController.Comix.Hide();
        }

        /// <summary>
        /// All start controls go off first, then the dialog object is switched off on its own, and
        /// the name input box is opened last.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, false);
            this.mmController.ShowNameInputBox(true);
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

        public override void OnBuildingPlayAttackTownHall()
        {
        }

        public override void OnTryUseCard()
        {
        }
    }
}
