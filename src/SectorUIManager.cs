/*
 * Holds the planet UI's current selection and routes menu requests to it: terrain, obstacle and
 * building queries, type, form and decoration changes, new building and island prototypes,
 * building moves, upgrade aborts and gem boosts. Services arrive through [Inject] properties,
 * after which OnInject hooks game-state changes and the lift and put-down sounds of sector swaps.
 * Build requests cancel any pending prototype, choose or search for a sector, create a prototype,
 * and put BuildModeStateManager into a moving mode that EndMoveMode returns to Building. Most
 * queries use selectedSector without a null check, so a sector must be selected first, and moving
 * a building must begin with StartBuildingMove.
 */
using System;
using System.Collections.Generic;
using Assets.Common.Extensions;
using Assets.GUI.src.ndata;
using generated.com.albevex.orbix.messages.client;
using IoC;
using Albevex.Serialization;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

public class SectorUIManager : ISectorUIManager, IInitialize
{
    [Inject]
    public IProfiles Profiles { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IEnemyProfileManager EnemyProfileManager { private get; set; }

    [Inject]
    public IBuilderManager BuilderManager { private get; set; }

    [Inject]
    public BuildModeStateManager BuildModeStateManager { private get; set; }

    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IActionManager ActionManager { private get; set; }

    [Inject]
    public IGameManager GameManager { private get; set; }

    [Inject]
    public ISoundManager SoundManager { private get; set; }

    [Inject]
    public ICheckBuyManager CheckBuyManager { protected get; set; }

    [Inject]
    public IResourceHelper ResourceHelper { protected get; set; }

    /// <summary>
    /// Read from MainMenuController.Instance on every access, so it follows whichever controller is
    /// current when used.
    /// </summary>
    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    /// <summary>
    /// selectedSector is the planet sector of selectedObj; selectedObj can be non-null while
    /// selectedSector is null when the chosen object has no planet sector.
    /// </summary>
    private IPlanetSector selectedSector;
    private ISelectedObj selectedObj;

    /// <summary>
    /// Origin of a building move, set by StartBuildingMove and read by CanceBuildingMove and
    /// FinishBuildingMove; a game-state change resets it to null.
    /// </summary>
    private IPlanetSector startMoveSector;

    public Action<ResourceMap, int, Action<ResourceMap>> OnMakeResourceOffer { get; set; }
    public Action OnSelectedSectorChanged { get; set; }
    public Action<int> OnUnsufficientBuilder { get; set; }
    public Action OnTerrainSelected { get; set; }
    public Action OnTerrainUnselected { get; set; }
    public Action<IPlanetSector> OnSwapOtherSectorEnd { get; set; }
    public Action<IPlanetSector> OnSwapOtherSectorStart { get; set; }
    public Action<IPlanetSector> OnSwapSectorStarted { get; set; }
    public Action<IPlanetSector> OnSwapSectorEnded { get; set; }
    public Action<IPlanetSector> OnSwapSectorEndedAfter { get; set; }
    public Action<IPlanetSector> OnUpgradeStarted { get; set; }
    public Action<IPlanetSector> OnNewBuildingPurchase { get; set; }

    public IPlanetSector GetSelectedSector()
    {
        return selectedSector;
    }

    public ISelectedObj GetSelectedObj()
    {
        return selectedObj;
    }

    /// <summary>
    /// Needs GameManager already injected, since it subscribes to its OnGameStateChanged here.
    /// </summary>
    public void OnInject()
    {
        GameManager.OnGameStateChanged += OnGameStateChanged;

        // The sound handlers are combined into the delegate properties with +=, so a later plain
        // assignment to OnSwapSectorStarted or OnSwapSectorEnded would drop them.
        OnSwapSectorStarted += OnSectorPull;
        OnSwapSectorEnded += OnSectorStand;
    }

    private void OnSectorStand(IPlanetSector obj)
    {
        obj.PutDownSound();
    }

    private void OnSectorPull(IPlanetSector obj)
    {
        obj.LiftSound();
    }

    /// <summary>
    /// Any game-state change clears the selection, which raises OnTerrainUnselected, and forgets a
    /// pending move origin.
    /// </summary>
    private void OnGameStateChanged(GameState gameState)
    {
        SetSelectedSector(null);
        startMoveSector = null;
    }

    /// <summary>
    /// Unhooks the arrow effect and the OnActionStopped handler from the old sector before
    /// replacing it, so a stopped action there no longer reaches OnActiveSectorObjectChanged, then
    /// hooks the new sector's active object. OnTerrainSelected fires once for any non-null object,
    /// with or without a planet sector, and OnTerrainUnselected fires only when null is passed.
    /// </summary>
    public void SetSelectedSector(ISelectedObj sector)
    {
        if (selectedSector != null)
        { selectedSector.GetPlanetSector().StopArrowEffect(); }

        if (selectedSector != null && selectedSector.GetActiveSectorObject()!=null)
        { selectedSector.GetActiveSectorObject().OnActionStopped -= OnActiveSectorObjectChanged; }

        selectedSector = sector != null ? sector.GetPlanetSector() : null;
        selectedObj = sector;

        if (selectedSector != null)
        {
            OnTerrainSelected.TryCall();

            if (selectedSector.GetActiveSectorObject() != null)
            { selectedSector.GetActiveSectorObject().OnActionStopped += OnActiveSectorObjectChanged; }
        }

        if (selectedObj != null)
        { if (selectedSector == null) OnTerrainSelected.TryCall(); }
        else
        {
            OnTerrainUnselected.TryCall();
        }
    }

    /// <summary>
    /// Closes an open shop first; OnSelectedSectorChanged is raised only when the menu is then in
    /// Start state and the stopped object sits in the selected sector.
    /// </summary>
    public void OnActiveSectorObjectChanged(ActiveSectorObject building)
    {
        if (mmController.CurrentState == MainMenuState.Shop)
            mmController.BackToRoot();

        if (mmController.CurrentState != MainMenuState.Start)
            return;

        if (building.ParentSector == selectedSector)
        {
            OnSelectedSectorChanged.TryCall();
        }
    }

    /// <summary>
    /// Each entry's key supplies the icon and its value the count label, so a value of 3 shows as x
    /// 3.
    /// </summary>
    public List<ScrollTableItemContext> GetUnlockedBuildingsByTH(int level)
    {
        var result = new List<ScrollTableItemContext>();

        var buildings = GameDataManager.GetUnlockBuildings(level);

        foreach (var building in buildings)
        {
            var context = new ScrollTableItemContext();
            context.Icon = building.Key.Icon;
            context.LabelBuilding ="x " + building.Value;
            result.Add(context);
        }

        return result;
    }

    public ActiveSectorObject GetActiveSectorObject()
    {
        if (selectedSector == null)
        {
            return null;
        }
        return selectedSector.GetActiveSectorObject();

    }

    /// <summary>
    /// Returns -1 when the sector has no obstacle; like most queries here it needs a selected
    /// sector.
    /// </summary>
    public short GetObstacleId()
    {
        IObstacle obstacle = selectedSector.GetObstacle();
        return obstacle != null ? obstacle.GetID() : (short)-1;
    }

    /// <summary>
    /// Изменить тип сектора (типы: пустая местность, лес, кирпичи, горы, ресурсы, металл, кристалл...)
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public bool TryChangeSectorType(int typeId)
    {
        // Only a missing selection makes this return false; unlike the form and decoration
        // changes, there is no building or layer check.
        if (selectedSector != null)
        {
            selectedSector.ChangeType(typeId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Изменить форму сектора (формы: круглая, овальная, квадратная...)
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public bool TryChangeSectorForm(int typeId)
    {
        // A form change needs an empty sector on the Sector layer; otherwise nothing changes and
        // false is returned.
        if (selectedSector != null && selectedSector.GetBuilding() == null && selectedSector.GetSectorLayerType() == SectorLayerType.Sector)
        {
            selectedSector.ChangeForm(typeId);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Изменить фоновую декорацию сектора (незанятого)
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public bool TryChangeFrontDecoration(int typeId)
    {
        // Decorations need only a Sector-layer selection; a building in the sector does not block
        // them.
        if (selectedSector != null && selectedSector.GetSectorLayerType() == SectorLayerType.Sector)
        {
            selectedSector.ChangeFrontDecoration(typeId);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Изменить задний фон (декорацию) сектора (незанятого)
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public bool TryChangeBackDecoration(int typeId)
    {
        if (selectedSector != null && selectedSector.GetSectorLayerType() == SectorLayerType.Sector)
        {
            selectedSector.ChangeBackDecoration(typeId);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Изменить тип(тип - это спрайт) препятствие (штрафная клетка)
    /// </summary>
    /// <param name="typeId"></param>
    /// <returns></returns>
    public bool TryChangeObstacleType(int typeId)
    {
        if (selectedSector != null && selectedSector.GetBuilding() == null
            && selectedSector.GetSectorLayerType() != SectorLayerType.UndergroundSector // не трогать подземные сектора и ядро
            && selectedSector.GetSectorLayerType() != SectorLayerType.Core)
        {
            selectedSector.ChangeObstacle(typeId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Получить препятствие для сектора (штрафная клетка)
    /// </summary>
    /// <returns></returns>
    public IObstacle GetObstacle()
    {
        return selectedSector.GetObstacle();
    }

    /// <summary>
    /// Получить форму сектора (это позиция в списке спрайтов по типу сектора)
    /// </summary>
    /// <returns></returns>
    public int GetTerrainShape()
    {
        return selectedSector.GetForm();
    }

    /// <summary>
    /// Получить тип сектора (это позиция в списке типов спрайтов для грунта)
    /// </summary>
    /// <returns></returns>
    public int GetTerrainType()
    {
        return selectedSector.GetTypeId();
    }

    /// <summary>
    /// Проверить, есть ли в секторе здание, не важно (это здание или стена, или препятствие)
    /// </summary>
    /// <returns></returns>
    public bool HasBuilding()
    {
        return selectedSector.HasBuilding();
    }

    /// <summary>
    /// Проверить, есть ли в секторе препятствие
    /// </summary>
    /// <returns></returns>
    public bool HasObstacle()
    {
        return selectedSector.GetObstacle() != null;
    }

    /// <summary>
    /// Получить здание (или стена) которое находится в секторе, или null
    /// </summary>
    /// <returns></returns>
    public IBuilding GetBuilding()
    {
        return selectedSector.GetBuilding();
    }

    /// <summary>
    /// Получить здание определенного типа
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetBuilding<T>() where T : class, IBuilding
    {
        return GetBuilding() as T;
    }

    /// <summary>
    /// A pending island prototype or selected-sector prototype is rolled back first, so it does not
    /// linger when the new card is handled; island cards are checked before shield cards, and any
    /// other card is treated as a building.
    /// </summary>
    public void TryBuildItem(ShopItemContext card)
    {
        RollbackLastTryBuild();
        if (card.IsIslandCard)
        {
            TryBuildIsland(card);
        }
        else if (card.IsShieldCard)
        {
            TryBuildShield(card);
        }
        else
        {
            TryBuildBuilding(card);
        }
    }

    private void TryBuildShield(ShopItemContext card)
    {
        Profiles.UserPlanet.ShieldController.TryBuyShild(card.TypeID);
    }

    /// <summary>
    /// Both checks run independently, so an island prototype and a building prototype in the
    /// selected sector are both cancelled if present.
    /// </summary>
    private void RollbackLastTryBuild()
    {
        if (Profiles.UserPlanet.IsIslandPrototype)
        {
            CancelBuildIsland();
        }

        if (selectedSector != null && selectedSector.IsPrototype)
        {
            CancelNewBuilding();
        }
    }

    private void TryBuildBuilding(ShopItemContext card)
    {
        var newBuildingData = card.Data as BuildingData;

        // A locked card only shows its lock message and builds nothing.
        if (card.IsLock)
        {
            mmController.ShowMessageRed(card.LockMessage);
            return;
        }

        // isIslandBuilding is true when CanBePlacedOnIsland returns false, and such a building
        // cannot keep an Island-layer selection.
        bool isIslandBuilding = !BuildingType.CanBePlacedOnIsland(newBuildingData.GetUniqueId());
        // The current selection is replaced when there is none, when it is not ready for a new
        // building, or when it is an Island sector this building may not use; if no free sector
        // exists, the no-empty-sector message is shown and nothing is built.
        if (selectedSector == null
            || (!selectedSector.IsReadyForNewBuilding()
                || (isIslandBuilding && selectedSector.GetSectorLayerType() == SectorLayerType.Island)))
        {
            PlanetSector freeSector = Profiles.UserPlanet.GetFreeSectorForBuilding(newBuildingData.GetUniqueId());
            if (freeSector != null)
            {
                Profiles.UserPlanet.SetSelectedSector(freeSector);
            }
            else
            {
                ShowNoEmptySectorMessage();
                return;
            }
        }

        // Shop purchases always start at level 1; move mode is entered next and
        // OnNewBuildingPurchase is raised for the sector.
        selectedSector.CreateBuildingPrototype(newBuildingData.GetUniqueId(), 1);

        StartMoveMode();

        OnNewBuildingPurchase.TryCall(selectedSector);
    }

    /// <summary>
    /// Builds a given level at an explicit sector, optionally arming it. When the current selection
    /// is unsuitable, the passed sector is selected on CurrentPlanet and a false result aborts;
    /// with no sector passed, the no-empty-sector message is shown instead.
    /// </summary>
    public void TryBuildBuilding(BuildingData building, IPlanetSector sector, int weaponId, int weaponLvl)
    {
        bool isIslandBuilding = !BuildingType.CanBePlacedOnIsland(building.GetUniqueId());
        if (selectedSector == null
            || (!selectedSector.IsReadyForNewBuilding()
                || (isIslandBuilding && selectedSector.GetSectorLayerType() == SectorLayerType.Island)))
        {
            if (sector != null)
            {
                bool result = Profiles.CurrentPlanet.SetSelectedSector(sector);
                if (result == false)
                {
                    return;
                }
            }
            else
            {
                ShowNoEmptySectorMessage();
                return;
            }
        }
        // The radius follows the selected sector, which is the one that receives the prototype.
        var radius = selectedSector is IslandSector ? Settings.ISLAND_BUILDING_RADIUS : Settings.SECTOR_RADIUS;
        ((PlanetSector)selectedSector).SetRadius(radius);
        selectedSector.CreateBuildingPrototype(building.GetUniqueId(), building.Level);
        if (sector != null)
        {
            // The building in the passed sector must be a DefenseBuilding or null, or the cast
            // throws; weapon id and level are applied only when a building is present.
            var newBuilding = (DefenseBuilding)sector.GetBuilding();
            if (newBuilding != null)
                newBuilding.InitAttackScript(weaponId, weaponLvl);
        }

        StartMoveMode();

        OnNewBuildingPurchase.TryCall(selectedSector);

        selectedSector.TrySetSelected(true);
    }

    /// <summary>
    /// Clears both selections, then scans the sectors near the townhall for one that is available
    /// but holds an obstacle. The first such sector is selected, its obstacle gets an arrow effect
    /// and the player is told to clear it; if none is found, a general no-empty-terrain message is
    /// shown.
    /// </summary>
    private void ShowNoEmptySectorMessage()
    {
        SetSelectedSector(null);
        Profiles.UserPlanet.SetSelectedSector(null);

        var sector = Profiles.CurrentProfile.GetProfileManager().Townhall.GetSector();
        var objects = Profiles.CurrentPlanet.GetNearestSectors(sector.Index);
        foreach (var obj in objects)
        {
            var planetSector = Profiles.CurrentPlanet.GetSector(obj);
            if (planetSector.GetAvailability() && planetSector.GetObstacle() != null)
            {
                if (planetSector != null)
                {
                    Profiles.UserPlanet.SetSelectedSector(planetSector);
                    SetSelectedSector(planetSector);
                }
                selectedSector.CreatArrowEffect(selectedSector.GetObstacle().GetGameObject());
                mmController.ShowMessageRed(Localization.Localize("ClearObstacleToBuild"));
                return;
            }
        }
        mmController.ShowMessageRed(Localization.Localize("NoEmptyTerrainMessage"));
    }

    private void TryBuildIsland(ShopItemContext card)
    {
        if (card.IsLock)
        {
            // A TownHallLevel of -1 gives the maximum-number message; any other value is inserted
            // into the lock message as the required level.
            if (card.TownHallLevel == -1)
            {
                mmController.ShowMessageRed(Localization.Localize("BuildingMaxNumberReachedMessage"));
            }
            else
            {
                mmController.ShowMessageRed(string.Format(Localization.Localize("BuildingLockedByNumberMessage"), card.TownHallLevel));
            }
            return;
        }

        // Passes -1 as the angle, unlike the index overload, which computes one.
        Profiles.CurrentPlanet.CreateIslandPrototype(-1);
        StartBuildIsland();

        OnNewBuildingPurchase.TryCall(selectedSector);
    }

    public void TryBuildIsland(int sectorIndex)
    {
        // Splits a full turn evenly by the sector count: with 12 sectors, index 3 gives 2*3*pi/12
        // = pi/2.
        float angle = 2 * sectorIndex * (float)Math.PI / Profiles.CurrentPlanet.GetSectorsCount();
        Profiles.CurrentPlanet.CreateIslandPrototype(angle);
        StartBuildIsland();
        
        OnNewBuildingPurchase.TryCall(selectedSector);

    }

    /// <summary>
    /// Leaves move mode before destroying the island prototype and clearing the planet's selection.
    /// </summary>
    public void CancelBuildIsland()
    {
        EndMoveMode();
        Profiles.CurrentPlanet.DestroyIslandPrototype();
        Profiles.CurrentPlanet.SetSelectedSector(null);
    }

    /// <summary>
    /// Leaves move mode even when no sector is selected; the prototype is destroyed only on the
    /// selected sector, after which the planet re-checks its sector views.
    /// </summary>
    public void CancelNewBuilding()
    {
        EndMoveMode();

        if (selectedSector != null)
        {
            selectedSector.DestroyPrototype(); // уничтожить 3д модель
            Profiles.CurrentPlanet.CheckViewSectors();
        }
    }

    /// <summary>
    /// Returns true if an island or a building prototype was cancelled. The popup is hidden after
    /// an island cancel, but shown again after a building cancel when the menu is in Start state.
    /// </summary>
    public bool CancelBuild()
    {
        bool canceled = false;
        if (Profiles.UserPlanet.IsIslandPrototype)
        {
            CancelBuildIsland();
            mmController.popupManager.Hide();
            canceled = true;
        }

        if (selectedSector != null && selectedSector.IsPrototype)
        {
            CancelNewBuilding();
            if (mmController.CurrentState == MainMenuState.Start)
                mmController.popupManager.Show();
            canceled = true;
        }
        return canceled;
    }

    /// <summary>
    /// Acts only in BuildingsMoving or BuildIsland state. If no prototype was pending, the move of
    /// an existing building is stopped where it is, without returning it to startMoveSector as
    /// CanceBuildingMove does.
    /// </summary>
    public void TryCancelBuildOrMoveBuilding()
    {
        if (BuildModeStateManager.GetState() == BuildModeState.BuildingsMoving
            || BuildModeStateManager.GetState() == BuildModeState.BuildIsland)
        {
            if (CancelBuild() == false)
            {
                var selectedSector = GetSelectedSector();
                if (selectedSector != null)
                {
                    selectedSector.StopBuildingMove();
                }

                EndMoveMode();
                if (mmController.CurrentState == MainMenuState.Start)
                    mmController.popupManager.Show();
            }
        }
    }

    /// <summary>
    /// The refund is computed from the active object's action cost before AbortUpgade is called; a
    /// building at level 0 after the abort has its view removed.
    /// </summary>
    public void AbortUpgrade()
    {
        GetResourcesBack();
        GetBuilding().AbortUpgade();
        
        if (GetBuilding().GetLevel() == 0)
        {
            selectedSector.DestroyViewBuilding();
        }
        Profiles.CurrentPlanet.CheckViewSectors();
    }

    public void CancelObstacleDestruction()
    {
        GetResourcesBack();
        selectedSector.GetObstacle().CancelDestruction();
    }

    public bool FreeBuilder()
    {
        return ActionManager.RunAction<FreeBuilderAction>();
    }

    /// <summary>
    /// Boosts the sector held by BuilderManager, not the selected one; with too few gems only an
    /// error is logged.
    /// </summary>
    public void BoostProcess(int gems)
    {
        if (CheckBuyManager.CheckGem(gems))
        {
            BoostProcess(BuilderManager.Sector, gems);
        }
        else
        {
            Debug.LogError("gems  out of sync");
        }
    }

    /// <summary>
    /// A null sector is ignored; gems are deducted before BoostAction runs on the sector's active
    /// object.
    /// </summary>
    private void BoostProcess(IPlanetSector sector, int gems)
    {
        if (sector != null)
        {
            if (CheckBuyManager.CheckGem(gems))
            {
                UserProfileManager.ChangeGems(-gems, true);
                sector.GetActiveSectorObject().BoostAction();
            }
            else
            {
                Debug.LogError("gems  out of sync");
            }
        }
    }

    public bool CreateClan()
    {
        return ActionManager.RunAction<CreateClanAction>();
    }

    /// <summary>
    /// Converts the remaining time of the selected sector's active object into a gem price through
    /// ResourceHelper.
    /// </summary>
    public int GetGemBuildTimePrice()
    {
        return ResourceHelper.GetTimeGemPrice(selectedSector.GetActiveSectorObject().GetLeftTime());
    }

    public void ContinueAction()
    {
        ActionManager.ContinueAction();
    }

    public SectorLayerType GetSectorLayerType()
    {
        return selectedSector.GetSectorLayerType();
    }

    /// <summary>
    /// The origin is stored before move mode starts, because cancelling and finishing compare the
    /// final selection against it.
    /// </summary>
    public void StartBuildingMove()
    {
        startMoveSector = selectedSector;

        StartMoveMode();

        selectedSector.StartBuildingMove();
    }

    /// <summary>
    /// If the selection moved to another sector, the building is moved back and the origin is
    /// reselected; no message is sent to the server, unlike FinishBuildingMove.
    /// </summary>
    public void CanceBuildingMove()
    {
        if (selectedSector != startMoveSector)
        {
            selectedSector.MoveBuilding(startMoveSector);
            Profiles.UserPlanet.SetSelectedSector(startMoveSector);
        }

        startMoveSector.StopBuildingMove();
        EndMoveMode();
    }

    /// <summary>
    /// The server gets a MoveBuilding message with the layer and id of both ends only when the
    /// destination differs from the origin; dropping back on the origin sends nothing.
    /// </summary>
    public void FinishBuildingMove()
    {
        EndMoveMode();

        selectedSector.StopBuildingMove();

        if (selectedSector != startMoveSector)
        {
            MainConnection.SendMessage(new MoveBuilding
            {
                fromLayer = (byte)startMoveSector.GetSectorLayerType(),
                fromSectorId = startMoveSector.GetId(),
                toLayer = (byte)selectedSector.GetSectorLayerType(),
                toSectorId = selectedSector.GetId()
            });
        }
    }

    /// <summary>
    /// Each mode switch sets both the default and the current state of BuildModeStateManager to the
    /// same mode.
    /// </summary>
    private void StartBuildIsland()
    {
        BuildModeStateManager.SetDefault(BuildModeState.BuildIsland);
        BuildModeStateManager.SetState(BuildModeState.BuildIsland);
    }

    private void StartMoveMode()
    {
        BuildModeStateManager.SetDefault(BuildModeState.BuildingsMoving);
        BuildModeStateManager.SetState(BuildModeState.BuildingsMoving);
    }

    public void EndMoveMode()
    {
        BuildModeStateManager.SetDefault(BuildModeState.Building);
        BuildModeStateManager.SetState(BuildModeState.Building);
    }

    private void GetResourcesBack()
    {
        var cost = selectedSector.GetActiveSectorObject().GetActionCost();
        ResourcesBack(cost);
    }

    /// <summary>
    /// Refunds the cost scaled by 1 minus the StopBuildingPenalty value: with a penalty of 0.25, a
    /// cost of 400 returns 300 to storage.
    /// </summary>
    public void ResourcesBack(ResourceMap cost)
    {
        float stopPenalty = GameDataManager.GetCommonData("StopBuildingPenalty");
        UserProfileManager.ChangeStored(cost * (1-stopPenalty));
    }

    /// <summary>
    /// Needs a selected sector with an active object; with no selection GetActiveSectorObject
    /// returns null and this throws NullReferenceException.
    /// </summary>
    public float GetCurrentActionLeftTime()
    {
        return GetActiveSectorObject().GetLeftTime();
    }

    /// <summary>
    /// Same gem price as the parameterless GetGemBuildTimePrice, but for the given sector instead
    /// of the selection.
    /// </summary>
    public int GetGemBuildTimePrice(IPlanetSector sector)
    {
        return ResourceHelper.GetTimeGemPrice(sector.GetActiveSectorObject().GetLeftTime());
    }
}
