/*
 * Ends the tutorial chain. It hides the character dialog, switches every start control back on and
 * keeps the dialog object off. GetNextstep returns null, so no step follows this one.
 * IsStartThisStep returns true for any profile. Clicking does not advance this step, and its other
 * hooks keep default shop handling or do nothing.
 */
namespace ru.albevex.orbix.tutorial
{
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;

    public class TutorialStepFinish : BaseTutorialStep
    {
        public TutorialStepFinish()
            : base()
        {
        }

        public override bool IsClickNext()
        {
            return false;
        }

        /// <summary>
        /// A null result means there is no further step to inject or start.
        /// </summary>
        public override BaseTutorialStep GetNextstep()
        {
            return null;
        }



        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.Finish;
        }

        public override void OnTerrainUnselected()
        {
        }


        public override void ChackComix(TutorialStepsEnum step)
        {
            this.mmController.Comix.Hide();
        }

        /// <summary>
        /// True re-enables all start controls, unlike the earlier steps that pass false. The dialog
        /// object is switched off after that call, so the blanket enable does not leave it visible.
        /// </summary>
        public override void ChangeMenu(TutorialStepsEnum step)
        {
            this.mmController.ChackAllStartControls(true);
            this.mmController.ChackStartControl(this.mmController.Comix.gameObject, false);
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
        /// The profile is not read, so this step may start in any game state.
        /// </summary>
        public override bool IsStartThisStep(IUserProfile playerProfile)
        {
            return true;
        }

        public override void OnBuildingPlayAttackTownHall()
        {
        }

        public override void OnTryUseCard()
        {
        }
    }
}
