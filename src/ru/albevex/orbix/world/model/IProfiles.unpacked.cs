/*
 * Holds two profile slots, the user's own and the current one, each paired with a planet. The Set
 * methods fill them from a server UserProfileStructure, and IsCurrentUserPlanet and IsPvpPlanet
 * test the current state.
 */
using generated.com.albevex.orbix.model;

using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.model {
	public interface IProfiles {
		IUserProfile UserProfile { get; }
		IUserProfile CurrentProfile { get; set; }

		IUserPlanet UserPlanet { get; }
		IUserPlanet CurrentPlanet { get; }
		void CreateEnemyProfile ();
		bool IsCurrentUserPlanet ();
		bool IsPvpPlanet();
		void SetUserProfile(IUserPlanet planet, UserProfileStructure serverProfile);
		void SetCurrentProfile(IUserPlanet planet, UserProfileStructure serverProfile);
	}
}
