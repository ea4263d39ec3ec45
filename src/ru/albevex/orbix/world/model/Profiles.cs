/*
 * Holds the player's own profile and the currently viewed profile, exposing their planets and
 * checks on the planet's kind. OnInject creates and injects the user profile, so it must have run
 * before SetUserProfile. CurrentProfile stays null until CreateEnemyProfile or the setter assigns
 * it, and SetCurrentProfile needs it set.
 */
using generated.com.albevex.orbix.model;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.model
{
	public class Profiles : IProfiles, IInitialize
	{
		public Profiles()
		{

		}

		[Inject]
		public IContainer Container { private get; set; }

		public IUserProfile UserProfile { get; private set; }

		public IUserProfile CurrentProfile { get; set; }

		public bool IsCurrentUserPlanet()
		{
			// The as cast yields null for any other planet type, so this is false for a null
			// profile or a non-UserPlanet planet.
			return (CurrentProfile != null && (CurrentProfile.Planet as UserPlanet) != null);
		}

        public bool IsPvpPlanet()
		{
            return (CurrentProfile != null && (CurrentProfile.Planet as PVPPlanet) != null);
        }

		public IUserPlanet UserPlanet {
			get {
				return (UserProfile == null) ? null : UserProfile.Planet;
			}
		}

		public IUserPlanet CurrentPlanet {
			get {
				return (CurrentProfile == null) ? null : CurrentProfile.Planet;
			}
		}

		/// <summary>
		/// Replaces any previous current profile with a fresh injected enemy profile.
		/// </summary>
		public void CreateEnemyProfile()
		{
			CurrentProfile = new EnemyProfile();
			Container.Inject(CurrentProfile);
		}

		public void OnInject()
		{
			UserProfile = new UserProfile();

			Container.Inject(UserProfile);
		}

		public void SetUserProfile(IUserPlanet planet, UserProfileStructure serverProfile)
		{
			// The planet is attached before the structure is read.
			UserProfile.SetPlanet(planet);
			UserProfile.InitFromStructure(serverProfile);
		}

		public void SetCurrentProfile(IUserPlanet planet, UserProfileStructure serverProfile)
		{
			CurrentProfile.SetPlanet(planet);
			CurrentProfile.InitFromStructure(serverProfile);
		}
	}
}
