/*
 * Builds surroundings for a planet GameObject, with home and enemy variants taking the same two
 * arguments.
 */
using UnityEngine;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.managers {
	public interface IEnvironmentManager {
		void StartRunAway ();
		void CreateHomePlanetEnvironment(GameObject planetGO, IUserPlanet planet);
		void CreateEnemyPlanetEnvironment(GameObject planetGO, IUserPlanet planet);
	}
}
