/*
 * A bad-character comic step for the localized comic 7 line, which leads into the scripted
 * TutorialStepAttack. Its start test requires three things: the first town hall on the current
 * planet is at level 1, the planet holds exactly three buildings, and the builder is idle.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep7 : BaseTutorialStep {


        public TutorialStep7() {
            
        }
		
		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates the scripted attack step and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStepAttack();
			Container.Inject(next);
			return next;
		}
		
		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix7;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
				mmController.Comix.ShowBadCharacter(Localization.Localize("TutorialComix7"), 2, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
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
        /// The town hall list is indexed at 0 with no count check, so the current planet must hold
        /// at least one town hall when this runs.
        /// </summary>
        public override bool IsStartThisStep (IUserProfile playerProfile) {
			var ths = Profiles.CurrentPlanet.GetBuildings<TownhallBuilding>();
			var thsLevel = ths [0].GetLevel ();
			var allbuilds = Profiles.CurrentPlanet.GetBuildings<IBuilding> ();
			// Example: a level-1 town hall, three buildings and an idle builder give true. A
			// fourth building, a level-2 town hall or a busy builder gives false.
			return thsLevel == 1 && allbuilds.Count == 3 && !BuilderManager.IsBusy;
		}

        public override void OnBuildingPlayAttackTownHall()
        {
            
        }

        public override void OnTryUseCard()
        {
            
        }
    }
}
