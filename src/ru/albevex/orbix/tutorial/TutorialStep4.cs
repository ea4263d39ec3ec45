/*
 * A good-character comic step for the localized comic 4 line. Clicking through leads to
 * TutorialStepBuildArcherTowerOpenShop instead of another comic. All of its building, card and
 * shop-arrow callbacks are empty, and it defines no start test.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStep4 : BaseTutorialStep {
      

        public TutorialStep4() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// The next step is the archer-tower shop step, so the chain leaves the click-through
		/// comics here.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepBuildArcherTowerOpenShop();

			Container.Inject(next);

			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix4;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix4"), 4, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// Only the comic stays enabled among the start controls, and the shop button stays off
			// here.
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		/// <summary>
		/// Returns true for every product, null included, unlike the alchemist shop step, which
		/// filters by building type.
		/// </summary>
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
