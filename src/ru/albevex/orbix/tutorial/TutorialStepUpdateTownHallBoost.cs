/*
 * Tutorial step that waits while the town hall upgrade runs, between the upgrade-window step and
 * the next town hall step. It hides the comic, switches off all start controls and keeps an arrow
 * on the town hall. It advances once a town hall upgrade ends.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;
    using src;

    public class TutorialStepUpdateTownHallBoost : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            // A fresh step is created and injected through Container on each call, so it has its
            // dependencies before the controller uses it.
            TutorialStepUpdateTownHall step = new TutorialStepUpdateTownHall();
            Container.Inject(step);
            return step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.UpdateTownHallBoost;
        }

        public override void OnTerrainUnselected()
        {
            // Puts the arrow back on the town hall after the terrain selection clears; if the user
            // planet has no town hall, nothing is shown.
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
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
            // Upgrades of other buildings are ignored. The arrow is hidden before NextStep so it
            // does not linger into the next step.
            if (type == BuildingType.TownHall)
            {
                mmController.Comix.HideTweenArrow();
                TutorialController.NextStep();
            }
        }

        public override void OnBuildingCreateEnd(BuildingType type)
        {
        }

        public override ShopContext.ProductType OpenShopPageType()
        {
            return ShopContext.ProductType.DefenseBuilding;
        }

        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            // The step applies only while the builder is busy and its sector holds a town hall,
            // and in that case the arrow is pointed at that building. An idle builder or any other
            // building gives false.
            if (BuilderManager.IsBusy)
            {
                if (BuilderManager.Sector.GetBuilding() is TownhallBuilding)
                {
                    this.mmController.Comix.ShowTweenArrow(BuilderManager.Sector.GetBuilding().GetGameObject(), false, false, false);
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
