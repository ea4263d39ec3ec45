/*
 * Tutorial step that sends the player into the shop and lets only the archer tower be picked
 * there. ChangeMenu leaves the left menu, Comix and the shop button enabled and points an arrow at
 * the shop button. SetArrowInShop marks the archer tower item, and IsDefaultLogicShopBtnClick
 * filters shop clicks, calling TutorialController.NextStep on a match. GetNextstep supplies the
 * following step, a TutorialStepBuildArcherTowerSelectBuild run through Container.Inject.
 */
using Assets.src.ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildArcherTowerOpenShop: BaseTutorialStep
    {
        public TutorialStepBuildArcherTowerOpenShop():base()
        {
        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildArcherTowerSelectBuild Step = new TutorialStepBuildArcherTowerSelectBuild();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildArcherTowerOpenShop;
        }
        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix4-1"), 5, false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
			// All start controls are switched off first, and then only the three needed here are
			// switched back on, so nothing else in the menu can be used during this step.
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.LeftMenu, true);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
			mmController.ChackStartControl(mmController.ShopBtn, true);
            mmController.Comix.ShowTweenArrow(mmController.ShopBtn, false, true, false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            // Null or non-building data is refused without a message, and any other building is
            // refused with the red NoInTutorial message. For the archer tower, NextStep runs
            // before true is returned, so the step has already changed when the caller continues.
            if (Data == null || !(Data is ru.albevex.orbix.external.models.BuildingData))
            {
                return false;
            }
            BuildingData _Data = Data as BuildingData;
            if (_Data.GetUniqueId() != BuildingType.ArcherTower.BuildingTypeId)
            {
                mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));
                return false;
            }
            TutorialController.NextStep();
            return true;
        }

		public override void SetArrowInShop(ShopPageContext page)
		{
			// The loop only turns IsShowArrow on, for each item whose building id equals
			// ArcherTower's, and leaves non-matching items as they were.
			for (int i = 0; i < page.Items.Count; i++)
			{
				ShopItemContext shopitem = page.Items.GetItem(i);
				BuildingData buildingdata = shopitem.Data as BuildingData;
				if (BuildingType.ArcherTower.BuildingTypeId == buildingdata.GetUniqueId())
				{
					shopitem.IsShowArrow = true;
				}
			}
		}

		public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn)
		{
			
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

		public override bool IsAllowTransitionMenu(MainMenuState NewState)
		{
			// Shop is the only menu state this step lets the player enter.
			if (NewState == MainMenuState.Shop)
				return true;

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
