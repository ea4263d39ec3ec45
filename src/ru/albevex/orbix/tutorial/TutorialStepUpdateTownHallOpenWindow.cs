/*
 * Tutorial step that leads the player to upgrade the town hall from its popup. The menu shows only
 * the comic and an arrow on the town hall. The popup offers the upgrade button only while the town
 * hall is selected, and the arrow moves onto that button. Starting a town hall upgrade advances to
 * the boost step.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model.buildings;
    using src;
    using System;
    using System.Collections.Generic;

    public class TutorialStepUpdateTownHallOpenWindow : BaseTutorialStep
    {
        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepUpdateTownHallBoost step = new TutorialStepUpdateTownHallBoost();
            Container.Inject(step);
            return step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.UpdateTownHallOpenWindow;
        }

        public override void OnTerrainUnselected()
        {
            // As in the boost step, the arrow returns to the town hall after the selection is
            // cleared.
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
            if (building != null)
            {
                mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix16"), 18, false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // Every start control is switched off, then the comic alone is turned back on.
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
            if (building != null)
            {
                mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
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
            // Only the upgrade button is handled. The selected sector and its building are
            // null-checked before the type is read, and with nothing selected the arrow is left as
            // it is.
            if (btn is src.PopupSrc.PopupButtonUpgrade)
            {
                if (SectorUIManager.GetSelectedSector() != null && SectorUIManager.GetSelectedSector().GetBuilding() != null)
                {
                    // For the town hall the arrow moves to the upgrade button; for any other
                    // building it is hidden so no other upgrade is suggested.
                    if (SectorUIManager.GetSelectedSector().GetBuilding().GetBuildingType() == BuildingType.TownHall)
                    {
                        mmController.Comix.ShowTweenArrow(btn.gameObject, true, false, false);
                    }
                    else
                    {
                        mmController.Comix.HideTweenArrow();
                    }
                }
            }
        }

        public override void OnBuildingUpgradeStart(BuildingType type)
        {
            // The step advances when the upgrade starts, not when it ends; the boost step then
            // waits for the end.
            if (type == BuildingType.TownHall)
            {
                TutorialController.NextStep();
            }
        }

        public override void OnBuildingUpgradeEnd(BuildingType type)
        {
        }

        public override void OnBuildingCreateEnd(BuildingType type)
        {
        }

        public override List<Type> GetAvailablePopUpBtns()
        {
            List<Type> types = new List<Type>();
            types.AddRange(base.GetAvailablePopUpBtns());
            // Starts from the base buttons and adds the upgrade button only for a selected town
            // hall; selecting, say, a wood farm leaves just the base list.
            if (SectorUIManager.GetSelectedSector() != null && SectorUIManager.GetSelectedSector().GetBuilding() != null && SectorUIManager.GetSelectedSector().GetBuilding().GetBuildingType() == BuildingType.TownHall)
            {
                types.Add(typeof(src.PopupSrc.PopupButtonUpgrade));
            }
            return types;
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
