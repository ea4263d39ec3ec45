using System;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

namespace ru.albevex.orbix.world.model.sectors
{
    // Something on the planet the player can select, lift and drag (SelectedObj).
    public interface ISelectedObj : IMonoBehaviour
    {
        bool IsSelected { get; }
        bool IsLifted { get; set; }
        bool GetAvailability();
        bool TrySetSelected(bool isSelected);
        IPlanetSector GetPlanetSector();
        SectorLayerType GetSectorLayerType();
        bool IsDragging();
    }

    // A sector or island of the planet and what stands on it (PlanetSector).
    public interface IPlanetSector : ISelectedObj
    {
        int Index { get; set; }
        IUserPlanet Planet { get; }
        bool IsPrototype { get; }
        bool IsConstructionYard { get; }
        bool IsMoving { get; }
        bool IsInMoveMode { get; }
        Action OnSectorSwapStart { get; set; }
        Action OnSectorSwapEnd { get; set; }
        float GetAngle();
        int GetRadius();
        IPlanetSector GetLeftSector();
        IPlanetSector GetRightSector();
        void ChangeType(int typeId);
        void ChangeFrontDecoration(int typeId);
        void ChangeBackDecoration(int typeId);
        void ChangeObstacle(int typeId);
        void ChangeForm(int typeId);
        void UpdateBuilding();
        void CreateBuilding(int uniqueId, int level, bool isLoad = false);
        void CreateConstructionYard();
        void CreateShape(byte shapeId);
        void CreatePlate(float angle, int radius);
        void DestroyPrototype();
        void DestroyConstructionYard();
        IBuilding BuildBuilding();
        void CreateBuildingPrototype(int uniqueId, int lvl = 1);
        void CreatArrowEffect(GameObject parent);
        void StopArrowEffect();
        IBuilding ForceBuildBuilding();
        void DestroyViewBuilding();
        void RemoveBuildingForEditMode();
        void DestroyObstacle();
        void MoveBuilding(IPlanetSector newSector);
        bool IsReadyForNewBuilding();
        void StartBuildingMove();
        void StopBuildingMove();
        byte GetForm();
        int GetRealForm();
        byte GetTypeId();
        IBuilding GetBuilding();
        IObstacle GetObstacle();
        byte GetId();
        ActiveSectorObject GetActiveSectorObject();
        bool HasBuilding();
        void SetBuilding(IBuilding building);
        void DestroyedBuilding();
        void RemoveDestroyedBuilding();
        void LiftSound();
        void PutDownSound();
    }
}
