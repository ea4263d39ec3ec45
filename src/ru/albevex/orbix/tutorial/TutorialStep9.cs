/*
 * A good-character comic step for the localized comic 9 line, with only the comic start control
 * enabled. Clicking through leads to TutorialStepUpdateTownHallOpenWindow. It has no start test of
 * its own, and all of its building, card and shop-arrow callbacks are empty.
 */
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep9 : BaseTutorialStep {
       
        public TutorialStep9() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates the town-hall upgrade window step and injects it through Container before
		/// returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepUpdateTownHallOpenWindow();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix9;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix9"), 9, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// Start controls are cleared first, so only the comic remains enabled for this step.
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data) {
			return true;
		}

		public override void SetArrowInShop(ShopPageContext page) {
		}

		public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn) {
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
