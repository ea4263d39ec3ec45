/*
 * Tutorial step reported as Comix10, which shows the good character with the TutorialComix10 text,
 * comic state 10 and the large background. ChangeMenu turns off every start control and then turns
 * the comic overlay back on, leaving it as the only one shown. The step advances on click and
 * hands over to an injected TutorialStepWoodOpenShop. Its shop, popup and building hooks do
 * nothing, and shop buttons keep their default logic.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStep10 : BaseTutorialStep 
    {
        public TutorialStep10()
        {
        }

        /// <summary>
        /// Returns true, where TutorialStep1 returns false.
        /// </summary>
        public override bool IsClickNext()
        {
            return true;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepWoodOpenShop step = new TutorialStepWoodOpenShop();
            Container.Inject(step);
            return step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.Comix10;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            // Passing isShowBg as true also makes ComixInformer return the menu to root and clear
            // the sector selection.
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix10"), 10, true);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // Order matters: enabling the comic after the blanket disable is what keeps it
            // visible.
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);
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

        public override void OnBuildingPlayAttackTownHall()
        {

        }

        public override void OnTryUseCard()
        {
            
        }
    }
}
