/*
 * Guides the player to the alchemist. The step shows localized dialog text and places a tween
 * arrow on the alchemist building, and moves the arrow to the alchemist popup button once that
 * button is offered. The building arrow is drawn both in ChangeMenu on entry and in
 * OnTerrainUnselected, so it comes back after the player deselects. Both calls look up the
 * building on Profiles.UserPlanet and skip the arrow when it is missing. Clicking does not advance
 * the step; GetNextstep returns an injected TutorialStepBuySpell.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;

    public class TutorialStepSelectAlchimiestForBuySpell : BaseTutorialStep
    {
        public TutorialStepSelectAlchimiestForBuySpell()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuySpell obj = new TutorialStepBuySpell();
            this.Container.Inject(obj);
            return obj;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.SelectAlchimiestForBuySpell;
        }

        /// <summary>
        /// Redraws the arrow after a deselect. If the user's planet has no alchemist, GetBuilding
        /// returns null and no arrow is drawn.
        /// </summary>
        public override void OnTerrainUnselected()
        {
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Alchemist);
            if (building != null)
            {
                this.mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix17-2"), 13, false);
        }

        /// <summary>
        /// Only the dialog object stays enabled among the start controls. The arrow logic repeats
        /// the null-checked alchemist lookup.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Alchemist);
            if (building != null)
            {
                this.mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }


        public override bool IsNextStateBeforeCreateBuilding()
        {
            return false;
        }


        public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data)
        {
            return true;
        }

        public override void SetArrowInShop(ShopPageContext page)
        {
        }

        /// <summary>
        /// Only the alchemist popup button gets the arrow; every other button type passes through
        /// unchanged.
        /// </summary>
        public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn)
        {
            if (btn is src.PopupSrc.PopupButtonAlchemist)
            {
                this.mmController.Comix.ShowTweenArrow(btn.gameObject, true, false, false);
            }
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
