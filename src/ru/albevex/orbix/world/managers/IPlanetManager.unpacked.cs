/*
 * Builds a BasePlanet subtype T from a profile under a parent Transform, and looks up the current
 * profile.
 */
using generated.com.albevex.orbix.model;

using ru.albevex.orbix.world.model;

using UnityEngine;

namespace ru.albevex.orbix.world.managers {
	public interface IPlanetManager {
		UserProfileStructure GetCurrentProfile();
		void Initialize<T>(UserProfileStructure profile, Transform parent) where T: BasePlanet;
	}
}
