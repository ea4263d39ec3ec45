/*
 * A click-through comic step that shows the good character with the localized comic 14 line, keeps
 * only the comic start control on, and leads to TutorialStepFirstAttack. It has no start test of
 * its own, and every building, card and arrow callback is empty.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep14 : BaseTutorialStep {


        public TutorialStep14() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates the first-attack step and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepFirstAttack();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix14;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix14"), 16, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// All start controls are turned off before the comic is turned on, so no control
			// enabled by an earlier step stays usable alongside it.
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
            // Returns the defense-building shop page type, even though this class never opens a
            // shop itself.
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
