/*
 * Declares the contract between the sector interface and its manager. It has three groups of
 * members: delegate properties that callers assign and the manager invokes, queries about the
 * selected sector, its building, obstacle and terrain, and commands that build, change, move,
 * cancel or speed up work. Several commands return bool, so callers can tell whether the request
 * went through. Callers depend on this interface, so any member added here must also be
 * implemented by every class that implements it.
 */
using System;
using System.Collections.Generic;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;

namespace src.Interfaces
{
    /// <summary>
    /// What the windows, popups and actions call on SectorUIManager: the selected sector and its building, and the build, move and cancel commands.
    /// </summary>
    public interface ISectorUIManager
    {
        Action<ResourceMap, int, Action<ResourceMap>> OnMakeResourceOffer { get; set; }
        /// <summary>
        /// These are plain Action properties, not events, so assigning with = replaces any handler
        /// set earlier; callers that share one must combine with +=.
        /// </summary>
        Action OnSelectedSectorChanged { get; set; }
        Action<int> OnUnsufficientBuilder { get; set; }
        Action OnTerrainSelected { get; set; }
        Action OnTerrainUnselected { get; set; }
        /// <summary>
        /// The swap delegates each receive the sector involved, with separate start and end hooks
        /// for the selected sector and for the other one, plus a hook that comes after the end.
        /// </summary>
        Action<IPlanetSector> OnSwapOtherSectorEnd { get; set; }
        Action<IPlanetSector> OnSwapOtherSectorStart { get; set; }
        Action<IPlanetSector> OnSwapSectorStarted { get; set; }
        Action<IPlanetSector> OnSwapSectorEnded { get; set; }
        Action<IPlanetSector> OnSwapSectorEndedAfter { get; set; }

        IPlanetSector GetSelectedSector();
        ISelectedObj GetSelectedObj();
        /// <summary>
        /// SetSelectedSector takes the wider ISelectedObj, the same type GetSelectedObj returns,
        /// not only a sector.
        /// </summary>
        void SetSelectedSector(ISelectedObj sector);
        void OnActiveSectorObjectChanged(ActiveSectorObject building);
        List<ScrollTableItemContext> GetUnlockedBuildingsByTH(int level);
        ActiveSectorObject GetActiveSectorObject();
        short GetObstacleId();
        bool TryChangeSectorType(int typeId);
        bool TryChangeSectorForm(int typeId);
        bool TryChangeFrontDecoration(int typeId);
        bool TryChangeBackDecoration(int typeId);
        bool TryChangeObstacleType(int typeId);
        IObstacle GetObstacle();
        int GetTerrainShape();
        int GetTerrainType();
        bool HasBuilding();
        /// <summary>
        /// The class constraint makes null a valid result for T, so callers cannot assume a
        /// building of that type is present.
        /// </summary>
        T GetBuilding<T>() where T : class, IBuilding;
        IBuilding GetBuilding();
        void TryBuildItem(ShopItemContext card);
        void CancelBuildIsland();
        void CancelNewBuilding();
        bool CancelBuild();
        void TryCancelBuildOrMoveBuilding();
        void AbortUpgrade();
        void CancelObstacleDestruction();
        bool FreeBuilder();
        void BoostProcess(int gems);
        bool CreateClan();
        /// <summary>
        /// One overload prices the current selection, the other a sector the caller names.
        /// </summary>
        int GetGemBuildTimePrice();
        int GetGemBuildTimePrice(IPlanetSector sector);
        void ContinueAction();
        SectorLayerType GetSectorLayerType();
        void StartBuildingMove();
        void CanceBuildingMove();
        void FinishBuildingMove();
        void EndMoveMode();
        float GetCurrentActionLeftTime();
    }
}
