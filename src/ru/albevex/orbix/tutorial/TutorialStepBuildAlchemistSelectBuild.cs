/*
 * The middle alchemist step, between the shop step and the boost step. It hides the comic, turns
 * off every start control, and is the only step shown here that returns true from
 * IsNextStateBeforeCreateBuilding. IsClickNext is false, and the class never calls NextStep
 * itself.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildAlchemistSelectBuild : BaseTutorialStep {


        public TutorialStepBuildAlchemistSelectBuild() {
            
        }

		public override bool IsClickNext()
		{
			return false;
		}

		/// <summary>
		/// Creates TutorialStepBuildAlchemistBoost and injects it through Container before
		/// returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepBuildAlchemistBoost();
			Container.Inject(next);
			return next;
		} 

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.BuildAlchemistSelectBuild;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.Hide();
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// Unlike the comic steps, the comic control is not switched back on.
			mmController.ChackAllStartControls(false);

		}

		/// <summary>
		/// This is the one true return of this method among these steps; all the others return
		/// false.
		/// </summary>
		public override bool IsNextStateBeforeCreateBuilding() {
			return true;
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
