/*
 * Tutorial step that follows picking the wood farm in the shop: the comic is hidden, every start
 * control is switched off and shop clicks use the default logic. Asking for the next step creates
 * and injects a fresh wood farm boost step.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using src;

    public class TutorialStepWoodpSelectBuild : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            var nextstep = new TutorialStepBuildWoodBoost();
            Container.Inject(nextstep);
            return nextstep;
        }

        public override TutorialStepsEnum GetStepType()
        {
            // The wood storage select-build step reports this same type value.
            return TutorialStepsEnum.WoodpSelectBuild;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.Hide();
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // All start controls stay off; none is turned back on during this step.
            mmController.ChackAllStartControls(false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            // Returns true, while the wood farm shop step before it returns false.
            return true;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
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
            // Production buildings, the same page the wood farm shop step opened.
            return ShopContext.ProductType.ProductionBuilding;
        }

        public override void OnBuildingPlayAttackTownHall()
        {
        }

        public override void OnTryUseCard()
        {
        }
    }
}
