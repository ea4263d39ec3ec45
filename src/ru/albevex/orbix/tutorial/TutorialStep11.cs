/*
 * Tutorial step that reports WoodOpenShop as its type and shows the good character with the
 * TutorialComix11 text, comic state 11 and the large background. As in the Comix10 step,
 * ChangeMenu hides every start control except the comic overlay, and the step advances on click.
 * Its hooks for shop arrows, popup buttons and building events are empty, and its successor is an
 * injected TutorialStep13.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStep11 : BaseTutorialStep
	{
        public TutorialStep11()
        {
        }

		public override bool IsClickNext()
		{
			return true;
		}

		public override BaseTutorialStep GetNextstep()
		{
            // Goes straight to TutorialStep13; a step made with new has no services until
            // Container.Inject fills them, so the injection happens before the step is returned.
            TutorialStep13 step = new TutorialStep13();
            Container.Inject(step);
            return step;
		}

		public override TutorialStepsEnum GetStepType()
        {
            // The type reported here is WoodOpenShop, not a Comix value.
            return TutorialStepsEnum.WoodOpenShop;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix11"), 11, true);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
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
