/*
 * Builds and swaps the active planet. Initialize stores the profile and clears the user profile
 * manager for UserPlanet or EditModUserPlanet. It then destroys the previous planet's game object
 * and adds a new planet component on a fresh object under the parent, filled from the profile's
 * planet and clan member data. A UserPlanet becomes the user profile, and any other planet gets a
 * new enemy profile. It finishes by forcing garbage collection and unloading unused assets.
 */
using System;
using generated.com.albevex.orbix.model;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class PlanetManager : IPlanetManager, IInitialize
    {
        public PlanetManager()
        {
        }
        

        private UserProfileStructure currentProfile;
        
        [Inject]
        public IMonoBehaviourFactory MonoBehaviourFactory
        {
            private get;
            set;
        }

        [Inject]
        public IProfiles Profiles
        {
            private get;
            set;
        }
        
        [Inject]
        public IGamePrefabManager PrefabManager
        {
            private get;
            set;
        }

        public UserProfileStructure GetCurrentProfile()
        {
            return currentProfile;
        }

        public void OnInject()
        {
        }
        public void Initialize<T>(UserProfileStructure profile, Transform parent) where T : BasePlanet
        {
            currentProfile = profile;

            if (typeof(T) == typeof(UserPlanet) ||
                typeof(T) == typeof(EditModUserPlanet))
            {
                Profiles.UserProfile.GetProfileManager().Clear();
            }

            // The old planet is destroyed immediately rather than at frame end, before the new one
            // is created.
            if (Profiles.CurrentProfile != null && Profiles.CurrentPlanet != null)
                MonoBehaviour.DestroyImmediate(Profiles.CurrentPlanet.GetGameObject());
            var planet = CreatePlanet<T>(profile, parent);
            // This runs after CreatePlanet has passed the planet structure to CreateFromStructure,
            // so only later readers of the profile see an empty collector list.
            profile.planet.resourceCollectors = new generated.com.albevex.orbix.messages.structures.ResourceCollector[0];
            planet.SetCenter(PlanetType.MAIN.GetCenter());
            // The test checks the built component, not T, so any subclass of UserPlanet also takes
            // the user path.
            if (planet is UserPlanet)
            {
                Profiles.CurrentProfile = Profiles.UserProfile;
                Profiles.SetUserProfile(planet, profile);
            }
            else
            {
                Profiles.CreateEnemyProfile();
                Profiles.SetCurrentProfile(planet, profile);
            }

            // Runs after the swap so that memory and assets left by the destroyed planet can be
            // released.
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Инициализировать текущую планету, по структуре.
        /// </summary>
        private IUserPlanet CreatePlanet<T>(UserProfileStructure profile,Transform parent) where T : BasePlanet
        {
            // The component is created inside the factory callback and cast to IUserPlanet, so T
            // must implement that interface or the cast throws.
            var planet = (IUserPlanet) MonoBehaviourFactory.Build<T>(() =>
            {
                var go = CreatePlanetGameObject(parent);
                var result = go.AddComponent<T>();
                return result;
            });
            planet.CreateFromStructure(profile.planet, profile.clanMember);
            return planet;
        }

        private GameObject CreatePlanetGameObject(Transform parent)
        {
            var go = new GameObject();
            go.name = Settings.USER_PLANET_NAME;
            go.transform.parent = parent;
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.sortingLayerID = -283704099;
            panel.sortingOrder = 1;
            
            return go;
        }
    }
}
