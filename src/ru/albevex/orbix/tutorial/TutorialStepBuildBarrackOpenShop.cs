/*
 * Tutorial step that sends the player to the shop for barracks. ChangeMenu enables only Comix and
 * the shop button and points the arrow at the button. SetArrowInShop marks the barracks entry, and
 * IsDefaultLogicShopBtnClick accepts only Barracks, calling TutorialController.NextStep on a
 * match. GetNextstep supplies an injected TutorialStepBuildBarrackSelectBuild.
 */
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildBarrackOpenShop : BaseTutorialStep
    {
        public TutorialStepBuildBarrackOpenShop()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildBarrackSelectBuild Step = new TutorialStepBuildBarrackSelectBuild();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.WoodpStorageSelectBuild;
        }
        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix12-0"), 16, false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // Everything is switched off first, and then Comix and the shop button are switched
            // back on, which leaves the shop button as the only way forward.
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);
            mmController.ChackStartControl(mmController.ShopBtn, true);
            mmController.Comix.ShowTweenArrow(mmController.ShopBtn, false, false, false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            // Null or non-building data returns false without a message, and another building
            // returns false and shows the red NoInTutorial text. For Barracks, NextStep runs
            // before true is returned, so the select-build step is already current when the caller
            // continues.
            if (Data == null || !(Data is ru.albevex.orbix.external.models.BuildingData))
            {
                return false;
            }
            BuildingData _Data = Data as BuildingData;
            if (_Data.GetUniqueId() != BuildingType.Barracks.BuildingTypeId)
            {
                mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));
                return false;
            }
            TutorialController.NextStep();
            return true;
        }

		public override void SetArrowInShop(ShopPageContext page)
		{
			// Turns IsShowArrow on for each item whose building id equals that of Barracks, and
			// never clears the flag on other items.
			for (int i = 0; i < page.Items.Count; i++)
			{
				ShopItemContext shopitem = page.Items.GetItem(i);
				BuildingData buildingdata = shopitem.Data as BuildingData;
				if (BuildingType.Barracks.BuildingTypeId == buildingdata.GetUniqueId())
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

		public override void OnBuildingPlayAttackTownHall()
		{

		}

        public override void OnTryUseCard()
        {

        }
    }
}
