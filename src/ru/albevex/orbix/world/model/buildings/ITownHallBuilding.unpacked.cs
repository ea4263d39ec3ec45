/*
 * Town-hall extras, not derived from IBuilding: PvP points, a two-int HP change callback, a
 * defense controller, a level-change callback, and switching the attack script on and off.
 */
using ru.albevex.orbix.world.units;
using System;

namespace ru.albevex.orbix.world.model.buildings {
	public interface ITownHallBuilding {
		int CountPVPPoints { get; }
		Action<int, int> OnChangeHP { get; set; }
		IDefenseBuildingController MainController { get; }
		Action OnTownHallLevelChanged { get; set; }
		void InitAttackScript ();
		void DeactivateAttackScript ();
	}
}
