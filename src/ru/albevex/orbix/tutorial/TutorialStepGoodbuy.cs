/*
 * Shows a click-through dialog with localized text on the character dialog, then leads to
 * TutorialStepChangeNameComix, which is injected before it is returned. ChangeMenu switches all
 * start controls off and then turns the dialog object back on by itself. The other hooks either do
 * nothing or return fixed values: the default shop click logic stays on and the shop opens on
 * defense buildings.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepGoodbuy : BaseTutorialStep
    {
        public TutorialStepGoodbuy()
            : base()
        {
        }

        /// <summary>
        /// Returns true, like the other dialog-only steps in this chain that show text and wait for
        /// a click.
        /// </summary>
        public override bool IsClickNext()
        {
            return true;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepChangeNameComix obj = new TutorialStepChangeNameComix();
            this.Container.Inject(obj);
            return obj;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.SelectAlchimiestForBuySpell;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix18"), 21, true);
        }

        /// <summary>
        /// The order matters: the blanket disable comes first so that the dialog's own enable call
        /// is not undone by it.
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
