/*
 * Tutorial step that follows the archer tower shop step. It shows one Comix text and keeps every
 * start control but Comix off. It accepts any shop click and returns true from
 * IsNextStateBeforeCreateBuilding, and it never calls TutorialController.NextStep itself.
 * GetNextstep supplies an injected TutorialStepBuildArcherTowerBoost.
 */
using Assets.src.ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using src.PopupSrc;
using UnityEngine;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildArcherTowerSelectBuild : BaseTutorialStep
    {
        public TutorialStepBuildArcherTowerSelectBuild():base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildArcherTowerBoost Step = new TutorialStepBuildArcherTowerBoost();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildArcherTowerSelectBuild;
        }
        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix5"), 6, false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // Unlike in the shop step, neither the shop button nor the left menu is switched back
            // on, so only Comix stays usable.
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            // This returns true, where the shop and boost steps return false. This class has no
            // NextStep call, so leaving this step depends on how the caller uses this flag.
            return true;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            return true;
        }

		public override void SetArrowInShop(ShopPageContext page)
		{
			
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
