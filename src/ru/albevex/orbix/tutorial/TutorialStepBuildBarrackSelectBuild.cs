/*
 * Tutorial step between the barracks shop step and the barracks boost step. It hides Comix,
 * switches every start control off, accepts any shop click and returns true from
 * IsNextStateBeforeCreateBuilding, without calling TutorialController.NextStep itself. GetNextstep
 * supplies an injected TutorialStepBuildBarrackBoost.
 */
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildBarrackSelectBuild : BaseTutorialStep
    {
        public TutorialStepBuildBarrackSelectBuild()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildBarrackBoost Step = new TutorialStepBuildBarrackBoost();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildWoodStorageBoost;
        }
        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.Hide();
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // Nothing is switched back on after the blanket disable, which matches Comix being
            // hidden in ChackComix.
            mmController.ChackAllStartControls(false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            // This returns true, where the barracks shop and boost steps return false. This class
            // never advances itself, so the caller's use of this flag decides when the boost step
            // begins.
            return true;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            return true;
        }

		public override void SetArrowInShop(ShopPageContext page)
		{
			
		}

		public override void SetArrowInPopUpBtn(PopupButtonBase btn)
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
