/*
 * A scripted attack step that hides the comic and, unlike the comic steps, returns false from
 * IsClickNext. ChangeMenu switches to battle music, turns off every start control and calls
 * DropUnit. DropUnit flags an attack as running, spawns a unit at the archer tower, sets the tower
 * up as a friendly defense building with TargetManager, and initialises
 * AttackManager.AttackRandom. It then turns the camera toward the tower. TutorialStep8 comes next
 * and clears the attack flag again.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PopupSrc;
using UnityEngine;

namespace ru.albevex.orbix.tutorial {
    public class TutorialStepAttack : BaseTutorialStep {


        public TutorialStepAttack() {
            
        }

		public override bool IsClickNext()
		{
			return false;
		}

		/// <summary>
		/// Creates TutorialStep8 and injects it through Container before returning it.
		/// </summary>
		public override BaseTutorialStep GetNextstep() {
			var next = new TutorialStep8();
			Container.Inject(next);
			return next;
		}

		public override TutorialStepsEnum GetStepType()
		{
			return TutorialStepsEnum.Attack;
		}

		public override void OnTerrainUnselected() {
			
		}

		public override void ChackComix(TutorialStepsEnum step) {
			mmController.Comix.Hide();
		}

		public override void ChangeMenu(TutorialStepsEnum step)
		{
			SoundManager.Stop(SoundTrigger.Planet_Music_1);
			SoundManager.Play(SoundTrigger.Battle_Music);
			// The comic control is not switched back on here, unlike in the comic steps.
			mmController.ChackAllStartControls(false);
			DropUnit ();
	
		}

		/// <summary>
		/// Requires an archer tower on the current planet: its game object supplies the spawn
		/// position and its transform supplies the camera angle.
		/// </summary>
		private void DropUnit(){
			// IsBattleEnd is reset together with IsInAttack before anything is spawned.
			AttackManager.IsInAttack = true;
			AttackManager.IsBattleEnd = false;
			var arch = Profiles.CurrentPlanet.GetBuilding (BuildingType.ArcherTower);
			var ths = Profiles.CurrentPlanet.GetBuilding (BuildingType.TownHall);
			SpawnUnitManager.UseUnit(GameDataManager.GetUnit(0, 1), arch.GetGameObject().transform.position, false, true, -1, 1);
			// The archer tower is marked as not enemy, gets its attack script initialised with -1,
			// -1 and is added to TargetManager only when it is a DefenseBuilding. Any other type
			// skips all three calls.
			var defenceBilding = arch as DefenseBuilding;
			if(defenceBilding != null){
				defenceBilding.IsEnemy = false;
				defenceBilding.InitAttackScript (-1, -1);
			
				TargetManager.AddBuilding (defenceBilding);
			}
			AttackManager.AttackRandom.Init (1);
		
			EnvironmentManager.StartRunAway ();
			// RotateOnAngle receives the planet angle of the archer tower's transform, with 0.1f
			// as its second argument.
			var cam = Camera.main.GetComponent<InertiaExponentialRotater>();
			cam.RotateOnAngle(Profiles.CurrentPlanet.GetTransformAngle(arch.transform), 0.1f);
		}
		public override bool IsNextStateBeforeCreateBuilding() {
			return false;
		}

		public override bool IsDefaultLogicShopBtnClick(external.models.ProductData Data) {
			return true;
		}

		public override void SetArrowInShop(ShopPageContext page) {
		}

		public override void SetArrowInPopUpBtn(PopupButtonBase btn) {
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
