/*
 * Waits for the alchemist under construction to finish. The comic is hidden, and deselecting
 * terrain points the arrow back at the building in the builder's sector. When an alchemist
 * finishes, the arrow is hidden and TutorialController.NextStep moves on to
 * TutorialStepSelectAlchimiestForBuySpell. IsClickNext returns false, and within this class the
 * only call to NextStep is in that creation callback.
 */
using ru.albevex.orbix.world.common;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildAlchemistBoost : BaseTutorialStep {


        public TutorialStepBuildAlchemistBoost() {
            
        }

		public override bool IsClickNext()
		{
			return false;
		}

		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepSelectAlchimiestForBuySpell();
			Container.Inject(next);
			return next;
		} 

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.BuildAlchemistBoost;
		}

		public override void OnTerrainUnselected() {
			// If the builder's sector holds no building, the arrow is left as it is.
			var a = BuilderManager.Sector.GetBuilding();
			if(a != null)
				mmController.Comix.ShowTweenArrow(a.GetGameObject(), false, false, false);
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.Hide();
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// The calls run all-off, comic-on, all-off, in that order.
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
			mmController.ChackAllStartControls(false);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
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
			// Finishing any other building type is ignored. The arrow is hidden before NextStep,
			// so it is gone before the next step takes over.
			if (type == BuildingType.Alchemist) {
				mmController.Comix.HideTweenArrow ();
				TutorialController.NextStep ();
			}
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
