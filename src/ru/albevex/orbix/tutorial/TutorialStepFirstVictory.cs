/*
 * Marks the first victory with a click-through dialog: it shows localized text on the character
 * dialog and advances when clicked. ChangeMenu switches all start controls off and then re-enables
 * only the dialog object. GetNextstep returns an injected TutorialStepUpdateTownHallOpenWindow.
 * Terrain, shop arrow, building and card hooks are left empty, and the shop page type is fixed to
 * defense buildings.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepFirstVictory : BaseTutorialStep
    {
        public TutorialStepFirstVictory()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return true;
        }

        /// <summary>
        /// Injection happens before the step is returned, so its injected members are ready when
        /// the controller switches to it.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepUpdateTownHallOpenWindow obj = new TutorialStepUpdateTownHallOpenWindow();
            this.Container.Inject(obj);
            return obj;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.FirstVictory;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix15"), 17, true);
        }

        /// <summary>
        /// Everything is switched off before the dialog is switched on again, so the dialog ends up
        /// as the only start control this method enables.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(false);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, true);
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
