/*
 * Announces the town hall upgrade with a click-through dialog that shows localized text on the
 * character dialog. ChangeMenu switches every start control off and then re-enables the dialog
 * object. After the click, GetNextstep returns an injected TutorialStepWoodOpenShop. All terrain,
 * arrow, building and card hooks are empty, and the shop page type stays on defense buildings.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepUpdateTownHall : BaseTutorialStep
    {
        public TutorialStepUpdateTownHall()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return true;
        }

        /// <summary>
        /// The new step is injected before it is returned, so its dependencies are ready when it
        /// starts.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepWoodOpenShop obj = new TutorialStepWoodOpenShop();
            this.Container.Inject(obj);
            return obj;
        }


        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.UpdateTownHall;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix17"), 19, true);
        }

        /// <summary>
        /// The blanket disable runs before the dialog is re-enabled, leaving the dialog as the only
        /// start control this method turns on.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);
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
