/*
 * Tutorial step that follows picking the wood storage in the shop: it hides the comic, switches
 * off all start controls and leaves shop clicks to the default logic. Its next step is the wood
 * storage boost step, created and injected on request, and its type reports WoodpSelectBuild.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using src;

    public class TutorialStepWoodStorageSelectBuild : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            var nextstep = new TutorialStepBuildWoodStorageBoost();
            Container.Inject(nextstep);
            return nextstep;
        }

        public override TutorialStepsEnum GetStepType()
        {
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
            // Unlike the shop step, no control is turned back on after everything is switched off.
            mmController.ChackAllStartControls(false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            // Returns true, whereas the shop steps before it return false from this hook.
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
            // The shop page type is production buildings, though the storage shop step used
            // storage buildings.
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
