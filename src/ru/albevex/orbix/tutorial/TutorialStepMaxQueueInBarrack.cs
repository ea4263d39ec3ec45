/*
 * Guides the player to the barracks. The step shows localized dialog text and places a tween arrow
 * on the barracks building; when the barracks popup button appears, the arrow moves to that
 * button. The building arrow is drawn in two places: ChangeMenu on entry, and OnTerrainUnselected
 * whenever the selection is cleared, so the arrow returns after the player clicks elsewhere. Both
 * look up the barracks on Profiles.UserPlanet and skip the arrow if there is none. Clicking does
 * not advance the step; GetNextstep returns an injected TutorialStepBuyPikemans.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;

    public class TutorialStepMaxQueueInBarrack : BaseTutorialStep
    {
        public TutorialStepMaxQueueInBarrack()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuyPikemans obj = new TutorialStepBuyPikemans();
            this.Container.Inject(obj);
            return obj;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.MaxQueueInBarrack;
        }

        /// <summary>
        /// Redraws the arrow after a deselect. If GetBuilding finds no barracks on the user's
        /// planet and returns null, no arrow is drawn.
        /// </summary>
        public override void OnTerrainUnselected()
        {
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks);
            if (building != null)
            {
                this.mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix12"), 13, false);
        }

        /// <summary>
        /// Uses the same barracks lookup and null check as OnTerrainUnselected, after reducing the
        /// start controls to the dialog object.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);
            IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks);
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
        /// Only the barracks popup button gets an arrow, with true as its first flag; other popup
        /// buttons are ignored.
        /// </summary>
        public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn)
        {
            if (btn is src.PopupSrc.PopupButtonBarracks)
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
