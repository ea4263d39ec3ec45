/*
 * A comic step that shows the bad character, not the good one, with the localized comic 3 line,
 * and moves on to TutorialStep4 when clicked through. It keeps only the comic start control on and
 * has no start test or building reaction of its own.
 */
using ru.albevex.orbix.world.common;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep3 : BaseTutorialStep {


        public TutorialStep3() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates TutorialStep4 and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep4();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix3;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowBadCharacter(Localization.Localize("TutorialComix3"), 1, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// This is the same control setup as the other comic steps: everything off, then only
			// the comic on.
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		/// <summary>
		/// Accepts any product, null included, because no check is made on Data.
		/// </summary>
		public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data) {
			return true;
		}

		public override void SetArrowInShop(ShopPageContext page) {
		}

		public override void SetArrowInPopUpBtn(PopupButtonBase btn) {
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
