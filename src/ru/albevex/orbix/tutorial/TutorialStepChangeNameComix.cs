/*
 * Introduces the name change: it shows the character dialog with localized set-name text and moves
 * on when the player clicks. After the click, GetNextstep returns an injected
 * TutorialStepChangeName, the step that opens the name input box. IsStartThisStep allows this step
 * to start only when GameManager.RenameAct equals Settings.COUNT_START_RENAME.
 * TutorialStepPlayAttack checks the same counter. ChangeMenu leaves the dialog object as the one
 * start control it turns on. The remaining hooks are empty or return fixed defaults.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.settings;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepChangeNameComix : BaseTutorialStep
    {
        public TutorialStepChangeNameComix()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return true;
        }

        /// <summary>
        /// The next step is injected before it is returned, so its container and controller
        /// references are set when it runs.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepChangeName obj = new TutorialStepChangeName();
            this.Container.Inject(obj);
            return obj;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuySpell;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix17SetName"), 20, true);
        }

        /// <summary>
        /// Every start control is switched off first, and then only the dialog object is switched
        /// back on.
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

        /// <summary>
        /// The check is exact equality. Example: when RenameAct equals COUNT_START_RENAME the
        /// result is true, and any other value, higher or lower, gives false.
        /// </summary>
        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            if (GameManager.RenameAct == Settings.COUNT_START_RENAME)
            {
                return true;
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
