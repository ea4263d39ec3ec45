/*
 * Tutorial step that sends the player to the shop to build a wood storage, mirroring the wood farm
 * shop step. Only the left menu, comic and shop button stay on, with an arrow on the shop button,
 * and only the Shop state can be entered. The shop opens on storage buildings and marks the wood
 * storage. Picking the wood storage advances to the storage select-build step.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;
    using src;
    using System.Collections.Generic;

    public class TutorialStepWoodStorageOpenShop : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            var nextstep = new TutorialStepWoodStorageSelectBuild();
            Container.Inject(nextstep);
            return nextstep;
        }

        public override TutorialStepsEnum GetStepType()
        {
            // Reports the same step type as the wood farm shop step; ChackComix uses this value as
            // the comic index.
            return TutorialStepsEnum.WoodOpenShop;
        }

        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComixBeforeBuildWood2"), (int)(GetStepType()), false);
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
            // Non-building products are refused silently, and other buildings show a red localized
            // message and are refused. Only the wood storage advances the tutorial before true is
            // returned.
            if (Data == null || !(Data is BuildingData))
                return false;

            var itemdata = Data as BuildingData;
            if (itemdata.GetUniqueId() != BuildingType.WoodStorage.BuildingTypeId)
            {
                mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));
                return false;
            }
            TutorialController.NextStep();
            return true;
        }

        public override void SetArrowInShop(ShopPageContext page)
        {
            // Flags the arrow on each wood storage item; every item on this page is read as
            // building data.
            for (int i = 0; i < page.Items.Count; i++)
            {
                ShopItemContext itemGUI = page.Items.GetItem(i);
                BuildingData itemdata = itemGUI.Data as BuildingData;
                if (BuildingType.WoodStorage.BuildingTypeId == itemdata.GetUniqueId())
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
            return ShopContext.ProductType.StorageBuilding;
        }

        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            // Unlike the wood farm step, no town hall level is checked. Example: exactly four
            // buildings and an idle builder give true; three or five buildings, or a busy builder,
            // give false.
            List<IBuilding> all = Profiles.CurrentPlanet.GetBuildings<IBuilding>();
            bool lvl5 = all.Count == 4;
            return lvl5 && !BuilderManager.IsBusy;
        }

        public override bool IsAllowTransitionMenu(MainMenuState NewState)
        {
            // Every state but Shop is blocked during this step.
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
