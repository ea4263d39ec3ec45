/*
 * The first alchemist step. The good character shows the localized comic 17-1 line, only the comic
 * and the shop button are enabled, and an arrow points at the shop button. Inside the shop, the
 * alchemist item gets an arrow. Choosing the alchemist calls TutorialController.NextStep, leading
 * to TutorialStepBuildAlchemistSelectBuild, and any other product is refused.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildAlchemistOpenShop : BaseTutorialStep {

        public TutorialStepBuildAlchemistOpenShop() {
            
        }

		public override bool IsClickNext()
		{
			return false;
		}

		/// <summary>
		/// Creates the alchemist placement step and injects it through Container before returning
		/// it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
            var next = new TutorialStepBuildAlchemistSelectBuild();
			Container.Inject(next);
			return next;
		} 

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.BuildAlchemistOpenShop;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix17-1"), 16, false);	
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
			mmController.ChackStartControl(mmController.ShopBtn, true);
			// The arrow goes on the shop button, the only control enabled besides the comic.
			mmController.Comix.ShowTweenArrow(mmController.ShopBtn, false, false, false);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		/// <summary>
		/// Example: null or a non-building product returns false with no message. A building whose
		/// id differs from the alchemist type id shows the red NoInTutorial message and returns
		/// false. The alchemist advances the tutorial and returns true.
		/// </summary>
		public override bool IsDefaultLogicShopBtnClick(ProductData Data) {
			if (Data ==null || !(Data is BuildingData)) {
				return false;
			}

			BuildingData bd = Data as BuildingData;
			if (bd.GetUniqueId()!=BuildingType.Alchemist.BuildingTypeId) {
				mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));

				return false;
			}

			// NextStep runs before true is returned, so the tutorial has already moved on when the
			// caller receives the result.
			TutorialController.NextStep ();
			return true;
		}

		/// <summary>
		/// Every item whose building id matches the alchemist type id is flagged. The IsShowArrow
		/// value of other items is left untouched, not cleared.
		/// </summary>
		public override void SetArrowInShop(ShopPageContext page) {
			for (int i = 0; i < page.Items.Count; i++) {
				ShopItemContext shopItemContext = page.Items.GetItem (i);
				ru.albevex.orbix.external.models.BuildingData buildingData = shopItemContext.Data as ru.albevex.orbix.external.models.BuildingData;
				if (ru.albevex.orbix.world.common.BuildingType.Alchemist.BuildingTypeId == buildingData.GetUniqueId()) {
					shopItemContext.IsShowArrow = true;
				}
			}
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
            // Returns the defense-building page type, the same value that every other step here
            // returns.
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
