/*
 * Tracks a single builder worker: whether it is busy, on which sector and with how much time left,
 * and owns the builder unit object spawned on the planet. Init must run first, since it creates
 * BuilderGO and the controller that teleporting and running away rely on. OccupyWorker and
 * FreeWorker switch the busy state and fire the matching callbacks.
 */
using System;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class BuilderManager : IBuilderManager
    {
        [IoC.Inject]
        public IGamePrefabManager PrefabManager { private get; set; }

        private BuilderController builder;

        public BuilderManager()
        {
            Sector = null;
            IsBusy = false;
        }

        public GameObject BuilderGO { get; set; }
        public Action<IPlanetSector> OnWorkerOccupied { get; set; }
        public Action OnWorkerFree { get; set; }
        public bool IsBusy { get; private set; }
        public IPlanetSector Sector { get; private set; }
        public long LeftTime { get; private set; }

        /// <summary>
        /// Always returns true and does not check IsBusy first, so a second call simply replaces
        /// the sector and time. Callers check availability through IsBusy.
        /// </summary>
        public bool OccupyWorker(IPlanetSector sector, long leftTime)
        {
            Sector = sector;
            IsBusy = true;
            LeftTime = leftTime;
            OnWorkerOccupied.TryCall(sector);
            return true;
        }

        public void FreeWorker()
        {
            // LeftTime is not reset here, so it keeps its last value until the next OccupyWorker.
            IsBusy = false;
            Sector = null;
            OnWorkerFree.TryCall();
        }

        public void Init(IUserPlanet userPlanet, GameObject planetGO, Vector2 center)
        {
            BuilderGO = GameObject.Instantiate(PrefabManager.GetUnit(-1));
            BuilderGO.transform.parent = planetGO.transform;
            builder = BuilderGO.GetComponentInChildren<BuilderController>();
            builder.Init(center, userPlanet);

            IsBusy = false;
            Sector = null;
        }

        public void TeleportBuilderToSector(IPlanetSector planetSector)
        {
            BuilderGO.transform.position = planetSector.transform.position + planetSector.transform.up;
        }

        public void StartRunAway()
        {
            if (builder != null)
                builder.RunToTownhall();
        }

        public void OnBuilderWasDestroyed()
        {
            // After this, StartRunAway does nothing, because it only calls the controller while
            // this reference is set.
            builder = null;
        }
    }
}
