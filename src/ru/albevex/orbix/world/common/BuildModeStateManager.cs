/*
 * Tracks the build-mode state and resets it to Building whenever the game manager reports a loaded
 * planet. Injection must finish before OnInject subscribes, and the finalizer unsubscribes.
 * CheckTransition guards two target states and allows every other one.
 */
using IoC;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
    public class BuildModeStateManager : BaseStateManager<BuildModeState>, IInitialize
    {
        public BuildModeStateManager()
        {
            currentState = BuildModeState.Building;

        }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        public void OnInject()
        {
            GameManager.OnAfterPlanetLoaded += OnGameStateChanged;
        }

        ~BuildModeStateManager()
        {
            GameManager.OnAfterPlanetLoaded -= OnGameStateChanged;
        }

        private void OnGameStateChanged()
        {
            currentState = BuildModeState.Building;
            defaultState = BuildModeState.Building;
        }

        /// <summary>
        /// Swap is allowed from Building, BuildingsMoving or BuildIsland. SectorDragging is allowed
        /// only from Building or BuildIsland, so it is refused from BuildingsMoving.
        /// </summary>
        public override bool CheckTransition(BuildModeState newState)
        {
            switch (newState)
            {
                case BuildModeState.Swap:
                    return currentState == BuildModeState.Building ||
                           currentState == BuildModeState.BuildingsMoving ||
                           currentState == BuildModeState.BuildIsland;
                case BuildModeState.SectorDragging:
                    return currentState == BuildModeState.Building || currentState == BuildModeState.BuildIsland;
                default:
                    return true;
            }
        }
    }
}
