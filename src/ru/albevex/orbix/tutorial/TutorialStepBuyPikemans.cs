/*
 * Tutorial step that directs the player to the barracks and then to the barracks popup button.
 * ChangeMenu keeps only Comix enabled and points the arrow at the planet's barracks, and
 * OnTerrainUnselected puts the arrow back there after a deselection. SetArrowInPopUpBtn moves the
 * arrow onto a PopupButtonBarracks when one is passed in. Nothing in this class advances the
 * tutorial; GetNextstep supplies an injected TutorialStep13.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuyPikemans : BaseTutorialStep
    {
        public TutorialStepBuyPikemans()
            : base()
        {

        }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            // This is the same successor, TutorialStep13, as the wood storage boost step uses.
            TutorialStep13 Step = new TutorialStep13();
            Container.Inject(Step);

            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuyPikemans;
        }
        /// <summary>
        /// When the selection is cleared, the arrow falls back to the barracks used in ChangeMenu.
        /// Nothing is shown if the planet has no barracks.
        /// </summary>
        public override void OnTerrainUnselected()
        {
            ru.albevex.orbix.world.model.buildings.IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks);
            if (building != null)
            {
                mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }

        public override void ChackComix(TutorialStepsEnum step)
        {
            mmController.Comix.ShowGoodCharacter(Localization.Localize("TutorialComix12-1"), 14, false);
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);

            // The barracks is looked up on Profiles.UserPlanet, not taken from the builder's
            // sector, so the arrow targets it whatever is selected; a planet without barracks gets
            // no arrow.
            ru.albevex.orbix.world.model.buildings.IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks);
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
			// Only a PopupButtonBarracks gets the arrow; any other popup button is ignored and the
			// arrow is not moved.
			if (btn is src.PopupSrc.PopupButtonBarracks)
			{
				mmController.Comix.ShowTweenArrow(btn.gameObject, true, false, false);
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
