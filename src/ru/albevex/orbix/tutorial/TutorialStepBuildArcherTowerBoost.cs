/*
 * Waits for the first archer tower to finish building while an arrow marks it, then moves to
 * TutorialStep7. Its start test passes only when three conditions hold: the builder is busy, the
 * player's planet has no archer tower found by GetBuilding, and the builder's sector holds a
 * building. Passing also points the arrow at that building. Deselecting terrain re-points the
 * arrow, and a finished archer tower hides it and calls TutorialController.NextStep.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PopupSrc;
using UnityEngine;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStepBuildArcherTowerBoost : BaseTutorialStep {


        public TutorialStepBuildArcherTowerBoost() {
            
        }

		public override bool IsClickNext()
		{
			return false;
		}

		/// <summary>
		/// Creates TutorialStep7 and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep7();
			Container.Inject(next);
			return next;
		} 

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.BuildArcherTowerBoost;
		}

		public override void OnTerrainUnselected() {
			var a = BuilderManager.Sector.GetBuilding();
			if(a != null)
				mmController.Comix.ShowTweenArrow(a.GetGameObject(), false, false, false);
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.Hide();
		}

		/// <summary>
		/// Left empty, so the start controls keep whatever state the previous step left them in.
		/// </summary>
		public override void ChangeMenu(TutorialStepsEnum step)
		{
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
			// Other building types finishing are ignored. The arrow is hidden before the tutorial
			// advances.
			if (type == BuildingType.ArcherTower) {
				mmController.Comix.HideTweenArrow ();
				TutorialController.NextStep ();
			}
        }

        public override ShopContext.ProductType OpenShopPageType()
        {
            return ShopContext.ProductType.DefenseBuilding;
        }

		/// <summary>
		/// Example: a busy builder, no archer tower found, and a building in the builder's sector
		/// give true and show the arrow. An idle builder, an existing archer tower or an empty
		/// sector returns false without touching the arrow.
		/// </summary>
		public override bool IsStartThisStep (IUserProfile playerProfile) {
				if (BuilderManager.IsBusy) {
					// Looks the tower up on playerProfile.Planet, while the other start tests here
					// read Profiles.CurrentPlanet.
					var newArcher = playerProfile.Planet.GetBuilding (BuildingType.ArcherTower);
					if (newArcher == null) {
						newArcher = BuilderManager.Sector.GetBuilding ();
						if (newArcher != null) {
							mmController.Comix.ShowTweenArrow (newArcher.GetGameObject (), false, false, false);
							return true;
						}
					}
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
