/*
 * A click-through comic step that shows the good character with the localized comic 13 line and
 * then hands over to TutorialStep14. Its start test admits it only when the tutorial version is
 * not 1, the profile has at most 30 cups, the current planet holds exactly five buildings, and at
 * least one ship is not empty.
 */
using System.Linq;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep13 : BaseTutorialStep {


        public TutorialStep13() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		/// <summary>
		/// Creates the following step and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep14();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix13;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix13"), 15, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// Every start control is switched off first, and then only the comic object is
			// switched back on.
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

        /// <summary>
        /// Example: 30 cups passes and 31 fails. Five buildings with one ship whose isEmpty is
        /// false returns true. Four or six buildings, or only empty ships, returns false.
        /// </summary>
        public override bool IsStartThisStep (IUserProfile playerProfile) {
			
			if (TutorialController.VersionTutorial () == 1) {
				return false;
			}

			if(playerProfile.Cups > 30)
				return false;
			var allbuilds = Profiles.CurrentPlanet.GetBuildings<IBuilding> ();
			// The ship list is filtered to non-empty ships and materialised before it is counted,
			// so a single non-empty ship is enough.
			if (allbuilds.Count == 5 && ShipsManager.GetShips().Where(x => !x.isEmpty).ToList().Count > 0) {
                 return true;
            }


			return false;
		}

        public override void OnBuildingPlayAttackTownHall()
        {
            
        }

        public override void OnTryUseCard()
        {
            
        }
    }

}
