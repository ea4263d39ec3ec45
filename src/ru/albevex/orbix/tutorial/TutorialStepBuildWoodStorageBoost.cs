/*
 * Tutorial step that reacts to a wood storage being completed and can resume when the builder is
 * already busy with a storage building. IsStartThisStep tests BuilderManager for an
 * IStorageBuilding and points the Comix arrow at it. OnTerrainUnselected re-aims the arrow after a
 * deselection, and OnBuildingCreateEnd advances the tutorial when a WoodStorage completes.
 * GetNextstep supplies an injected TutorialStep13.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildWoodStorageBoost : BaseTutorialStep
    {
        public TutorialStepBuildWoodStorageBoost()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStep13 Step = new TutorialStep13();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildWoodStorageBoost;
        }
        public override void OnTerrainUnselected()
        {
            // Returns early when BuilderManager or its Sector is null, so a deselection then
            // leaves the arrow untouched instead of reading through a null.
            if (BuilderManager == null || BuilderManager.Sector == null)
            {
                return;
            }
            IBuilding selectedbuilding = BuilderManager.Sector.GetBuilding();
            if (selectedbuilding != null)
            {
                mmController.Comix.ShowTweenArrow(selectedbuilding.GetGameObject(), false, false, false);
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
            // Only a WoodStorage completion advances the tutorial; the arrow is hidden first so it
            // is not left on the finished storage.
            if (type == BuildingType.WoodStorage)
            {
                mmController.Comix.HideTweenArrow();
                TutorialController.NextStep();
            }
        }

        public override ShopContext.ProductType OpenShopPageType()
        {
            // This step names the StorageBuilding shop page, unlike the other steps around it,
            // which return DefenseBuilding.
            return ShopContext.ProductType.StorageBuilding;
        }

        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            // Returns true only when the builder is busy and its sector holds an IStorageBuilding,
            // and in that case shows the arrow on that building as a side effect. An idle builder,
            // or one on any other kind of building, returns false and shows nothing.
            if (BuilderManager.IsBusy  == true )
            {
                if (BuilderManager.Sector.GetBuilding() is IStorageBuilding)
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
