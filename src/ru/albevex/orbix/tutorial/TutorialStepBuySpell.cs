/*
 * Tutorial step that keeps the arrow on the barracks and its popup button, in the same way as the
 * pikeman step but with no Comix text of its own. ChangeMenu and OnTerrainUnselected aim the arrow
 * at the planet's barracks from Profiles.UserPlanet, and SetArrowInPopUpBtn moves it to a
 * PopupButtonBarracks. No method here advances the tutorial; GetNextstep supplies an injected
 * TutorialStepGoodbuy.
 */
using Assets.src.ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial
{
    public class TutorialStepBuySpell : BaseTutorialStep
    {
        public TutorialStepBuySpell() : base() { }

		public override bool IsClickNext()
		{
			return false;
		}

        public override BaseTutorialStep GetNextstep()
        {
            TutorialStepGoodbuy Step = new TutorialStepGoodbuy();
            Container.Inject(Step);

            return Step;
        }

        public override TutorialStepsEnum GetStepType()
        {
            return TutorialStepsEnum.BuySpell;
        }
        /// <summary>
        /// When the selection is cleared, the arrow falls back to the barracks if one exists.
        /// </summary>
        public override void OnTerrainUnselected()
        {
            ru.albevex.orbix.world.model.buildings.IBuilding building = Profiles.UserPlanet.GetBuilding(BuildingType.Barracks);
            if (building != null)
            {
                mmController.Comix.ShowTweenArrow(building.GetGameObject(), false, false, false);
            }
        }

        /// <summary>
        /// This method is empty, so this step itself changes nothing in Comix.
        /// </summary>
        public override void ChackComix(TutorialStepsEnum step)
        {
            
        }

        public override void ChangeMenu(TutorialStepsEnum step)
        {
            mmController.ChackAllStartControls(false);
            mmController.ChackStartControl(mmController.Comix.gameObject, true);

            // The barracks is looked up on the planet rather than taken from a selection, so the
            // arrow can be placed as soon as the menu changes; without barracks, no arrow is
            // shown.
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
			// Any popup button other than PopupButtonBarracks leaves the arrow untouched.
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
