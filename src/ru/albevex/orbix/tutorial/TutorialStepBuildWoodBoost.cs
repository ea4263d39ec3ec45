/*
 * Tutorial step that reacts to a wood farm being completed and can resume when the builder is
 * already busy with a production building. IsStartThisStep checks BuilderManager and, on a match,
 * points the Comix arrow at that building. OnTerrainUnselected re-aims the arrow after a
 * deselection, and OnBuildingCreateEnd advances the tutorial when a WoodFarm completes.
 * GetNextstep supplies an injected TutorialStepWoodStorageOpenShop.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildWoodBoost : BaseTutorialStep
    {
        public TutorialStepBuildWoodBoost()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepWoodStorageOpenShop Step = new TutorialStepWoodStorageOpenShop();
            Container.Inject(Step);

            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildWoodBoost;
        }
        public override void OnTerrainUnselected()
        {
            // The arrow is re-aimed at whatever building BuilderManager.Sector holds; when it
            // holds none, the arrow is left as it was.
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
            // Only WoodFarm completions count. The arrow is hidden before NextStep so it does not
            // linger on the finished farm.
            if (type == BuildingType.WoodFarm)
            {
                mmController.Comix.HideTweenArrow();
                TutorialController.NextStep();
            }
        }

        public override ShopContext.ProductType OpenShopPageType()
        {
            return ShopContext.ProductType.DefenseBuilding;
        }

        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            // The step applies only while BuilderManager.IsBusy is true and the sector's building
            // is an IProductionBuilding; in that case the arrow is shown on that building as a
            // side effect and true is returned. For example, an idle builder, or a busy one on a
            // building that is not an IProductionBuilding, gives false and shows nothing.
            if (BuilderManager.IsBusy == true)
            {
                if (BuilderManager.Sector.GetBuilding() is Assets.src.ru.albevex.orbix.world.model.buildings.IProductionBuilding)
                {
                    mmController.Comix.ShowTweenArrow(BuilderManager.Sector.GetBuilding().GetGameObject(), false, false, false);
                    return true;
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
