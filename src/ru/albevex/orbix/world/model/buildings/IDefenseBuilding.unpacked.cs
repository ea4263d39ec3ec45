/*
 * A defensive building: main and other controllers, range, splash radius, blind spot, target types
 * as a string, damage per second at this, next and last level, and a changeable weapon id and
 * level.
 */
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.model.buildings {
	public interface IDefenseBuilding : IBuilding, IMonoBehaviour, ITargetBase {
		bool IsInitAttack {get; }
		IDefenseBuildingController MainController { get; }
		IDefenseBuildingController OtherController { get; }
		float GetAttackRange();
		float GetSplashRadius();
		string GetTargetTypes();
		float GetDamagePerSecond();
		float GetNextLevelDamagePerSecond();
		float GetLastLevelDamagePerSecond();
		float GetBlindSpot();
		void ChangeWeapon (int wepons);
		int GetWeaponId ();
		int GetWeaponLvl ();
		void CreateRangeEffect ();
	}
}
