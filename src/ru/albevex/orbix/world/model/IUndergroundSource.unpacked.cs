/*
 * An underground source that is ticked and clicked, shows or hides connectors to buildings, and
 * reports IsConnect and a production boost multiplier per building type.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;

using UnityEngine;

namespace ru.albevex.orbix.world.model {
	public interface IUndergroundSource {
		bool IsConnect { get; }
		void Tick();
		void ShowConnect (IBuilding bType, bool isOnStart = false);
		void HideAllConnectors ();
		int GetProductionBoostMultiplier(BuildingType building);
		void ReSetSource();
		void OnClick ();
	}
}
