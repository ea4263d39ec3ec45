/*
 * Tutorial step that reacts to an army camp being completed. After a terrain deselection, the
 * Comix arrow points at the building held by BuilderManager.Sector, if there is one.
 * OnBuildingCreateEnd advances the tutorial once an ArmyCamp completes. GetNextstep then supplies
 * an injected TutorialStepBuildBarrackOpenShop.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildArmyCampBoost : BaseTutorialStep
    {
        public TutorialStepBuildArmyCampBoost()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildBarrackOpenShop Step = new TutorialStepBuildBarrackOpenShop();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.WoodStorageOpenShop;
        }
        public override void OnTerrainUnselected()
        {
            // The arrow is re-aimed at whatever building BuilderManager.Sector holds after a
            // deselection; when it holds none, the arrow is left alone.
            ru.albevex.orbix.world.model.buildings.IBuilding building = BuilderManager.Sector.GetBuilding();
            if (building != null)
            {
                mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.Hide();
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);
            mmController.ChackAllStartControls(false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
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
            // Only an ArmyCamp completion counts, and any other type is ignored. The arrow is
            // hidden before NextStep so it does not stay on the finished building once the next
            // step takes over.
            if (type == BuildingType.ArmyCamp)
            {
                mmController.Comix.HideTweenArrow();
                TutorialController.NextStep();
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
