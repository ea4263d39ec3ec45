/*
 * A comic step with the good character's localized comic 2 line, which is followed by
 * TutorialStep3 once clicked through. Its start test is also where the start loading screen gets
 * hidden. When the current planet holds exactly two buildings and the builder is idle, it calls
 * GameManager.HideStartLoading and reports that the step may start.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStep2 : BaseTutorialStep {


        public TutorialStep2() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates TutorialStep3 and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep3();
			Container.Inject(next);
			return next;
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix2;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix2"), 2, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
		}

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

        /// <summary>
        /// Example: two buildings with an idle builder hides the loading screen and returns true.
        /// Two buildings with a busy builder, or three buildings, leaves the loading screen alone
        /// and returns false. Because the hiding happens inside the check, every passing call hides
        /// it again.
        /// </summary>
        public override bool IsStartThisStep (IUserProfile playerProfile) {
			var allbuilds = Profiles.CurrentPlanet.GetBuildings<IBuilding> ();
			bool hideStartLoading = (allbuilds.Count == 2 && !BuilderManager.IsBusy);
			if (hideStartLoading) {
				GameManager.HideStartLoading (null);
			}
			return hideStartLoading;
		}

        public override void OnBuildingPlayAttackTownHall()
        {
            
        }

        public override void OnTryUseCard()
        {
            
        }
    }
}
