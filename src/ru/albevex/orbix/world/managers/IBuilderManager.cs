/*
 * Tracks one occupied sector at a time through Sector. OccupyWorker takes a sector and a long
 * leftTime and returns bool, with OnWorkerOccupied and OnWorkerFree callbacks. Init takes the
 * planet, its GameObject and a center point.
 */
using System;
using ru.albevex.orbix.world.model;
using UnityEngine;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.managers {
	public interface IBuilderManager {
		GameObject BuilderGO { get; set; }

		Action<IPlanetSector> OnWorkerOccupied { get; set; }
		Action OnWorkerFree { get; set; }

		bool IsBusy { get; }
		IPlanetSector Sector { get; }
		long LeftTime { get; }


		bool OccupyWorker (IPlanetSector sector, long leftTime);
		void FreeWorker ();

		void Init (IUserPlanet userPlanet, GameObject planetGO, Vector2 center);
		void TeleportBuilderToSector (IPlanetSector planetSector);
		void StartRunAway ();
		void OnBuilderWasDestroyed ();
	}
}
