/*
 * Tutorial step that reacts to barracks being completed. On a deselection, the Comix arrow goes
 * back to the building held by BuilderManager.Sector. OnBuildingCreateEnd hides the arrow and
 * calls TutorialController.NextStep once a Barracks completes. GetNextstep supplies an injected
 * TutorialStepMaxQueueInBarrack.
 */
using Assets.src.ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildBarrackBoost : BaseTutorialStep
    {
        public TutorialStepBuildBarrackBoost()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepMaxQueueInBarrack Step = new TutorialStepMaxQueueInBarrack();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildBarrackBoost;
        }
        public override void OnTerrainUnselected()
        {
            // The building is read from the builder's sector rather than from the planet, so the
            // arrow follows whatever that sector currently holds; when it holds none, the arrow is
            // not moved.
            ru.albevex.orbix.world.model.buildings.IBuilding building = BuilderManager.Sector.GetBuilding();
            Debug.LogError("barrack " + building);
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
            // Only a Barracks completion advances the tutorial, and other types are ignored.
            // HideTweenArrow comes first so the arrow is not left on the finished building.
            if (type == BuildingType.Barracks)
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
