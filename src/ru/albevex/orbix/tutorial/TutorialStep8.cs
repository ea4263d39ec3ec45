/*
 * A bad-character comic step that follows the scripted attack and puts the home planet back. It
 * clears the attack flag, swaps battle music for planet music, leaves only the comic start control
 * on, then creates and places the builder and builds the home-planet environment. Clicking through
 * leads to TutorialStep9.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStep8 : BaseTutorialStep {


        public TutorialStep8() {
            
        }

		public override bool IsClickNext()
		{
			return true;
		}

		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep9();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Comix8;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.ShowBadCharacter(Localization.Localize("TutorialComix8"), 3, true);
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			// Clears the IsInAttack flag that TutorialStepAttack.DropUnit set, before the music is
			// switched back.
			AttackManager.IsInAttack = false;
			SoundManager.Stop(SoundTrigger.Battle_Music);
			SoundManager.Play(SoundTrigger.Planet_Music_1);
			mmController.ChackAllStartControls(false);
			mmController.ChackStartControl(mmController.Comix.gameObject, true);
			var townHall = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
			var townHallSector = townHall.GetSector();

			// CreateBuilder runs before InitBuilderPosition, which sets the position afterwards.
			// The environment is then built from the current planet's game object together with
			// the planet itself.
			Profiles.CurrentPlanet.CreateBuilder();
			Profiles.CurrentPlanet.InitBuilderPosition();
			EnvironmentManager.CreateHomePlanetEnvironment(Profiles.CurrentPlanet.GetGameObject(), Profiles.CurrentPlanet);
		}

		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data) {
			return true;
		}

		public override void SetArrowInShop(ShopPageContext page) {
		}

		public override void SetArrowInPopUpBtn(src.PopupSrc.PopupButtonBase btn) {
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
