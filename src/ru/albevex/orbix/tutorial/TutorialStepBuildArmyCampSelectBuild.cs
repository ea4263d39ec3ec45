/*
 * Tutorial step between the army camp shop step and the army camp boost step. It hides Comix,
 * turns every start control off, lets any shop click through and returns true from
 * IsNextStateBeforeCreateBuilding. Nothing in it calls TutorialController.NextStep. GetNextstep
 * supplies an injected TutorialStepBuildArmyCampBoost.
 */
using Assets.src.ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using src.PopupSrc;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuildArmyCampSelectBuild : BaseTutorialStep
    {
        public TutorialStepBuildArmyCampSelectBuild()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepBuildArmyCampBoost Step = new TutorialStepBuildArmyCampBoost();
            Container.Inject(Step);
            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuildWoodBoost;
        }
        public override void OnTerrainUnselected()
        {
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.Hide();
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            // No control is switched back on, not even Comix, which ChackComix hides in this step
            // anyway.
            mmController.ChackAllStartControls(false);
        }

        public override bool IsNextStateBeforeCreateBuilding()
        {
            // This is the one flag that differs from the neighbouring shop and boost steps, which
            // return false; leaving this step relies on how the caller reads it.
            return true;
        }

        public override bool IsDefaultLogicShopBtnClick(ProductData Data)
        {
            // There is no filtering here: every product, null included, gets true.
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
