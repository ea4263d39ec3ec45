/*
 * Tutorial step that sends the player to the shop to build a wood farm. The menu keeps the left
 * menu, comic and shop button on, with an arrow on the shop button, and only a move into the Shop
 * state is allowed. The shop opens on production buildings and marks the wood farm. Picking the
 * wood farm advances to the select-build step, and any other pick is refused.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;
    using src;
    using System.Collections.Generic;

    public class TutorialStepWoodOpenShop : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            var nextstep = new TutorialStepWoodpSelectBuild();
            Container.Inject(nextstep);
            return nextstep;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.WoodOpenShop;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            // The comic index is the numeric value of this step's type.
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComixBeforeBuildWood1"), (int)(GetStepType()), false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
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
            // Non-building products are refused without a message; any other building shows a red
            // localized message and is refused.
            if (Data == null || !(Data is BuildingData))
                return false;

            var itemdata = Data as BuildingData;
            if (itemdata.GetUniqueId() != BuildingType.WoodFarm.BuildingTypeId)
            {
                mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));
                return false;
            }
            // NextStep runs before true is returned, so the step has already advanced when the
            // default click logic goes on.
            TutorialController.NextStep();
            return true;
        }

        public override void SetArrowInShop(ShopPageContext page)
        {
            // Sets the arrow on each item whose building id equals the wood farm's; the arrow
            // flags of other items are not cleared here.
            for (int i = 0; i < page.Items.Count; i++)
            {
                ShopItemContext itemGUI = page.Items.GetItem(i);
                BuildingData itemdata = itemGUI.Data as BuildingData;
                if (BuildingType.WoodFarm.BuildingTypeId == itemdata.GetUniqueId())
                {
                    itemGUI.IsShowArrow = true;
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
            return ShopContext.ProductType.ProductionBuilding;
        }

        public override bool IsStartThisStep(IUserProfile playerProfile)
        {

            // Reads the first town hall's level, so the current planet needs at least one town
            // hall. Example: a town hall at level 2, exactly three buildings and an idle builder
            // give true; a fourth building or a busy builder gives false.
            List<IBuilding> townhallb = Profiles.CurrentPlanet.GetBuildings<TownhallBuilding>();
            var lvl2 = townhallb[0].GetLevel();
            List<IBuilding> all = Profiles.CurrentPlanet.GetBuildings<IBuilding>();
            var lvl3 = all.Count == 3;
            return lvl2 == 2 && lvl3 && !BuilderManager.IsBusy;
        }

        public override bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            // Any menu state other than Shop is blocked while this step runs.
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
