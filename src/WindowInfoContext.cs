/*
 * Backs an info window for the selected sector, building or core through EZData properties and
 * collections that the UI binds to. Init asks SectorUiManager for the building, clears the
 * collections, runs one or more type-specific Init methods that add progress bars, unit icons or
 * text rows, and then calls InitCommonOptions for the title, description, icon, upgrade time and
 * price list. Every change to five of the collections calls UpdateIsShow, which recomputes the
 * matching visibility flags from their counts. InitCore follows a separate path: it starts a
 * cooldown through CooldownManager whose ticks rewrite TimeLeftStr and whose end unlocks the core,
 * until StopCooldown removes it. Progress bar values are ratios from NormValue, mostly measured
 * against the building's last-level figures.
 */
using System;
using System.Linq;
using Assets.World.Terrain;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using Assets.GUI.src.ndata;
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

/// <summary>
/// All [Inject] properties must be filled before Init, InitCore or the click handlers run, because
/// each of them reads the managers without checking for null. StopCooldown is the one exception and
/// checks CooldownManager itself.
/// </summary>
public class WindowInfoContext : Context
{
    /// <summary>
    /// Sprite names for progress bar icons. The heart icon marks hit points and the barracks bonus,
    /// the explosion icon marks the armory bonus, the mana icon marks the alchemist bonus, and the
    /// unit icon marks troop capacity.
    /// </summary>
    private const string ICON_DAMAGE_PER_SECOND_NAME = "Pop_up_info_icon_explosion";
    private const string ICON_HEART_NAME = "Pop_up_info_icon_heart";
    private const string ICON_MANA_NAME = "mana_icon_small";
    private const string ICON_TROOP_CAPACITY_NAME = "Icon_Unit";
    private const string ICON_CAPACITY_FOOD_NAME = "Icon_Breads";
    private const string ICON_CAPACITY_GOLD_NAME = "Icon_Coins";
    private const string ICON_CAPACITY_FISH_NAME = "Icon_Breads";
    private const string ICON_PRODUCTION_GOLD_NAME = "Icon_Coin_Resize";
    private const string ICON_PRODUCTION_FOOD_NAME = "Pop_up_info_icon_food";
    private const string ICON_PRODUCTION_FISH_NAME = "Pop_up_info_icon_food";


    /// <summary>
    /// StartCooldown passes this value to the cooldown as its duration. InitCore sets it from the
    /// core's activation time left, and any value above zero sets IsLockCore.
    /// </summary>
    public int TimeLeft;

    /// <summary>
    /// Holds the running cooldown, or null when none is running, and IsRunCooldown only tests this.
    /// OnEnd does not null it, so IsRunCooldown keeps returning true after the timer finishes until
    /// StopCooldown is called.
    /// </summary>
    private ICooldownItem cooldownItem;

    /// <summary>
    /// The IoC container assigns these through the public setters. The narrower getters keep reads
    /// inside this class and its subclasses.
    /// </summary>
    [Inject]
    public ISectorUIManager SectorUiManager { protected get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { protected get; set; }

    [Inject]
    public IGameDataManager GameDataManager { protected get; set; }

    [Inject]
    public ISoundManager SoundManager { protected get; set; }

    [Inject]
    public ITutorialController TutorialController { protected get; set; }

    [Inject]
    public IProfiles Profiles { protected get; set; }

    /// <summary>
    /// CooldownManager is used by StartCooldown and StopCooldown. StopCooldown tests it for null
    /// before removing an item.
    /// </summary>
    [Inject]
    public ICooldownManager CooldownManager { private get; set; }

    [Inject]
    public IGameManager GameManager { private get; set; }

    private IUserPlanet Planet
    {
        // Looks up the profile again on every access, so it always returns the planet of the
        // current profile.
        get { return UserProfileManager.GetProfile().Planet; }
    }

    /// <summary>
    /// Looks up the player's current level for the unit id and returns the game data for that exact
    /// level. ShowUnitList calls it twice for each unit group.
    /// </summary>
    private UnitData GetUnitData(int unitId)
    {
        var level = UserProfileManager.GetUnitLevel(unitId);
        return GameDataManager.GetUnit(unitId, level);
    }

    /// <summary>
    /// Hooks insert, remove and clear on the five collections whose counts drive the show flags, so
    /// any edit re-runs UpdateIsShow. Units, UnlockedBuildings and the two terrain lists are not
    /// hooked, and Init and InitCore set the flags that depend on them directly.
    /// </summary>
    public WindowInfoContext()
    {

        ProgressBarPropertyCol.OnItemInsert += OnInsetItemCol;
        ProgressBarPropertyCol.OnItemRemove += OnRemoveItemCol;
        ProgressBarPropertyCol.OnItemsClear += OnClearItemsCol;

        ConsumptionPropertyCol.OnItemInsert += OnInsetItemCol;
        ConsumptionPropertyCol.OnItemRemove += OnRemoveItemCol;
        ConsumptionPropertyCol.OnItemsClear += OnClearItemsCol;

        UpgradePriceCol.OnItemInsert += OnInsetItemCol;
        UpgradePriceCol.OnItemRemove += OnRemoveItemCol;
        UpgradePriceCol.OnItemsClear += OnClearItemsCol;

        TroopsCol.OnItemInsert += OnInsetItemCol;
        TroopsCol.OnItemRemove += OnRemoveItemCol;
        TroopsCol.OnItemsClear += OnClearItemsCol;

        StringPropertyCol.OnItemInsert += OnInsetItemCol;
        StringPropertyCol.OnItemRemove += OnRemoveItemCol;
        StringPropertyCol.OnItemsClear += OnClearItemsCol;
    }

    /// <summary>
    /// Detaches the same handlers the constructor attached. It runs only when the garbage collector
    /// finalizes this object, so the handlers stay attached for the whole life of the object.
    /// </summary>
    ~WindowInfoContext()
    {
        ProgressBarPropertyCol.OnItemInsert -= OnInsetItemCol;
        ProgressBarPropertyCol.OnItemRemove -= OnRemoveItemCol;
        ProgressBarPropertyCol.OnItemsClear -= OnClearItemsCol;

        ConsumptionPropertyCol.OnItemInsert -= OnInsetItemCol;
        ConsumptionPropertyCol.OnItemRemove -= OnRemoveItemCol;
        ConsumptionPropertyCol.OnItemsClear -= OnClearItemsCol;

        UpgradePriceCol.OnItemInsert -= OnInsetItemCol;
        UpgradePriceCol.OnItemRemove -= OnRemoveItemCol;
        UpgradePriceCol.OnItemsClear -= OnClearItemsCol;

        TroopsCol.OnItemInsert -= OnInsetItemCol;
        TroopsCol.OnItemRemove -= OnRemoveItemCol;
        TroopsCol.OnItemsClear -= OnClearItemsCol;

        StringPropertyCol.OnItemInsert -= OnInsetItemCol;
        StringPropertyCol.OnItemRemove -= OnRemoveItemCol;
        StringPropertyCol.OnItemsClear -= OnClearItemsCol;
    }

    /// <summary>
    /// Each bindable value has the same shape: a readonly Property&lt;T&gt; that the UI binds to,
    /// plus a plain accessor that calls GetValue or SetValue, so assigning the accessor updates the
    /// bound view.
    /// </summary>
    readonly Property<bool> _privateIsUpgradeProperty = new Property<bool>();
    public Property<bool> IsUpgradeProperty
    {
        get { return _privateIsUpgradeProperty; }
    }
    public bool IsUpgrade
    {
        get { return IsUpgradeProperty.GetValue(); }
        set { IsUpgradeProperty.SetValue(value); }
    }

    /// <summary>
    /// UpdateIsShow sets this to true on any change to a watched collection, whatever that
    /// collection's count is.
    /// </summary>
    readonly Property<bool> _privateIsShowProgressbarsProperty = new Property<bool>();
    public Property<bool> IsShowProgressbarsProperty
    {
        get { return _privateIsShowProgressbarsProperty; }
    }
    public bool IsShowProgressbars
    {
        get { return IsShowProgressbarsProperty.GetValue(); }
        set { IsShowProgressbarsProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsShowConsumptionsProperty = new Property<bool>();
    public Property<bool> IsShowConsumptionsProperty
    {
        get { return _privateIsShowConsumptionsProperty; }
    }
    public bool IsShowConsumptions
    {
        get { return IsShowConsumptionsProperty.GetValue(); }
        set { IsShowConsumptionsProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsShowUpgradePriceProperty = new Property<bool>();
    public Property<bool> IsShowUpgradePriceProperty
    {
        get { return _privateIsShowUpgradePriceProperty; }
    }
    public bool IsShowUpgradePrice
    {
        get { return IsShowUpgradePriceProperty.GetValue(); }
        set { IsShowUpgradePriceProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsShowTroopsProperty = new Property<bool>();
    public Property<bool> IsShowTroopsProperty
    {
        get { return _privateIsShowTroopsProperty; }
    }
    public bool IsShowTroops
    {
        get { return IsShowTroopsProperty.GetValue(); }
        set { IsShowTroopsProperty.SetValue(value); }
    }

    /// <summary>
    /// ShowUnitList sets this from the army building's used space, not from the number of unit
    /// groups listed. The town hall upgrade view clears it.
    /// </summary>
    readonly Property<bool> _privateIsUnitsExistProperty = new Property<bool>();
    public Property<bool> IsUnitsExistProperty
    {
        get { return _privateIsUnitsExistProperty; }
    }
    public bool IsUnitsExist
    {
        get { return IsUnitsExistProperty.GetValue(); }
        set { IsUnitsExistProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsShowStringPropertysProperty = new Property<bool>();
    public Property<bool> IsShowStringPropertysProperty
    {
        get { return _privateIsShowStringPropertysProperty; }
    }
    public bool IsShowStringPropertys
    {
        get { return IsShowStringPropertysProperty.GetValue(); }
        set { IsShowStringPropertysProperty.SetValue(value); }
    }

    /// <summary>
    /// Init clears this when the tutorial controller is inactive, and nothing in this class sets it
    /// to true.
    /// </summary>
    readonly Property<bool> _privateIsShowArrowUpgradeProperty = new Property<bool>();
    public Property<bool> IsShowArrowUpgradeProperty
    {
        get { return _privateIsShowArrowUpgradeProperty; }
    }
    public bool IsShowArrowUpgrade
    {
        get { return IsShowArrowUpgradeProperty.GetValue(); }
        set { IsShowArrowUpgradeProperty.SetValue(value); }
    }

    readonly Property<float> _privateStorageLoadPcProperty = new Property<float>();
    public Property<float> StorageLoadPcProperty
    {
        get { return _privateStorageLoadPcProperty; }
    }
    public float StorageLoadPc
    {
        get { return StorageLoadPcProperty.GetValue(); }
        set { StorageLoadPcProperty.SetValue(value); }
    }

    /// <summary>
    /// Init copies this from the selected building on every open of a non-empty sector.
    /// </summary>
    readonly Property<bool> _privateIsMaxUpdateTimeProperty = new Property<bool>();

    public Property<bool> IsMaxUpdateTimeProperty
    {
        get { return _privateIsMaxUpdateTimeProperty; }
    }

    public bool IsMaxUpdateTime
    {
        get { return IsMaxUpdateTimeProperty.GetValue(); }
        set { IsMaxUpdateTimeProperty.SetValue(value); }
    }
    
    #region collections checkers

    /// <summary>
    /// Called once per Clear on a watched collection, so ClearAllCollections triggers UpdateIsShow
    /// five times in a row.
    /// </summary>
    private void OnClearItemsCol()
    {
        UpdateIsShow();
    }

    /// <summary>
    /// The position and inserted item are ignored because the flags depend only on collection
    /// counts.
    /// </summary>
    private void OnInsetItemCol(int position, Context insertedItem)
    {
        UpdateIsShow();
    }

    private void OnRemoveItemCol(int position)
    {
        UpdateIsShow();
    }
    /// <summary>
    /// Recomputes the flags from the current counts, so after a run of adds the flags match the
    /// last change. For example, after InitDefenses adds its three rows IsShowStringPropertys is
    /// true, and after ClearAllCollections it is false again. ConsumptionPropertyCol and TroopsCol
    /// are only ever cleared here, so in practice their flags end up false.
    /// </summary>
    private void UpdateIsShow()
    {
        IsShowProgressbars = true;
        IsShowConsumptions = ConsumptionPropertyCol.Count != 0;
        IsShowUpgradePrice = UpgradePriceCol.Count != 0;
        IsShowTroops = TroopsCol.Count != 0;
        IsShowStringPropertys = StringPropertyCol.Count != 0;
    }

    #endregion

    readonly Property<int> _privateBuildingTypeProperty = new Property<int>();
    public Property<int> BuildingTypeProperty
    {
        get { return _privateBuildingTypeProperty; }
    }
    public int BuildingType
    {
        get { return BuildingTypeProperty.GetValue(); }
        set { BuildingTypeProperty.SetValue(value); }
    }

    readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    readonly Property<string> _privateIconNameProperty = new Property<string>();
    public Property<string> IconNameProperty
    {
        get { return _privateIconNameProperty; }
    }
    public string IconName
    {
        get { return IconNameProperty.GetValue(); }
        set { IconNameProperty.SetValue(value); }
    }

    readonly Property<string> _privateTimeLeftStrProperty = new Property<string>();
    public Property<string> TimeLeftStrProperty
    {
        get { return _privateTimeLeftStrProperty; }
    }
    public string TimeLeftStr
    {
        get { return TimeLeftStrProperty.GetValue(); }
        set { TimeLeftStrProperty.SetValue(value); }
    }

    readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Each Init method adds the hit point bar first and then its type-specific bars, so entries
    /// appear in that insertion order.
    /// </summary>
    readonly Collection<ProgressBarContext> _privateProgressBarPropertyCol = new Collection<ProgressBarContext>();
    public Collection<ProgressBarContext> ProgressBarPropertyCol
    {
        get { return _privateProgressBarPropertyCol; }
    }

    readonly Collection<ConsumptionResContext> _privateConsumptionPropertyCol = new Collection<ConsumptionResContext>();
    public Collection<ConsumptionResContext> ConsumptionPropertyCol
    {
        get { return _privateConsumptionPropertyCol; }
    }

    readonly Property<string> _privateUpgradeTimeStrProperty = new Property<string>();
    public Property<string> UpgradeTimeStrProperty
    {
        get { return _privateUpgradeTimeStrProperty; }
    }
    public string UpgradeTimeStr
    {
        get { return UpgradeTimeStrProperty.GetValue(); }
        set { UpgradeTimeStrProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds one PriceContext per resource key. InitCommonOptions fills it with the next-level
    /// build cost in the upgrade view, and InitCore fills it with the core activation cost.
    /// </summary>
    readonly Collection<PriceContext> _privateUpgradePriceCol = new Collection<PriceContext>();
    public Collection<PriceContext> UpgradePriceCol
    {
        get { return _privateUpgradePriceCol; }
    }

    readonly Collection<IconProrertyContext> _privateTroopsCol = new Collection<IconProrertyContext>();
    public Collection<IconProrertyContext> TroopsCol
    {
        get { return _privateTroopsCol; }
    }

    readonly Collection<StringPropertyContext> _privateStringPropertyCol = new Collection<StringPropertyContext>();
    public Collection<StringPropertyContext> StringPropertyCol
    {
        get { return _privateStringPropertyCol; }
    }

    /// <summary>
    /// True in the upgrade view when the next level needs a higher town hall level than the player
    /// has. InitCore forces it to false.
    /// </summary>
    readonly Property<bool> _privateIsLockStateProperty = new Property<bool>();
    public Property<bool> IsLockStateProperty
    {
        get { return _privateIsLockStateProperty; }
    }
    public bool IsLockState
    {
        get { return IsLockStateProperty.GetValue(); }
        set { IsLockStateProperty.SetValue(value); }
    }

    /// <summary>
    /// True while the core activation timer is above zero. OnEnd clears it when the cooldown
    /// finishes, and OnClickActiveCore reads it to choose between a warning and starting
    /// activation.
    /// </summary>
    readonly Property<bool> _privateIsLockCoreProperty = new Property<bool>();
    public Property<bool> IsLockCoreProperty
    {
        get { return _privateIsLockCoreProperty; }
    }
    public bool IsLockCore
    {
        get { return IsLockCoreProperty.GetValue(); }
        set { IsLockCoreProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsViewUnitProperty = new Property<bool>();
    public Property<bool> IsViewUnitProperty
    {
        get { return _privateIsViewUnitProperty; }
    }
    public bool IsViewUnit
    {
        get { return IsViewUnitProperty.GetValue(); }
        set { IsViewUnitProperty.SetValue(value); }
    }

    readonly Property<string> _privateUnlockUnitIconProperty = new Property<string>();
    public Property<string> UnlockUnitIconProperty
    {
        get { return _privateUnlockUnitIconProperty; }
    }
    public string UnlockUnitIcon
    {
        get { return UnlockUnitIconProperty.GetValue(); }
        set { UnlockUnitIconProperty.SetValue(value); }
    }

    /// <summary>
    /// ClearAllCollections does not empty this list. Only the town hall upgrade view and the
    /// barracks, armory and alchemist upgrade views clear it, so other building types keep whatever
    /// entries it last held.
    /// </summary>
    readonly Collection<ScrollTableItemContext> _privateUnlockedBuildings =
        new Collection<ScrollTableItemContext>();
    public Collection<ScrollTableItemContext> UnlockedBuildings
    {
        get { return _privateUnlockedBuildings; }
    }

    /// <summary>
    /// ShowUnitList fills this, one entry per distinct unit id, only in the info view of army camps
    /// and clan castles.
    /// </summary>
    readonly Collection<ScrollTableItemContext> _privateUnits =
        new Collection<ScrollTableItemContext>();
    public Collection<ScrollTableItemContext> Units
    {
        get { return _privateUnits; }
    }

    readonly Property<bool> _privateIsShowScrollTableProperty = new Property<bool>();
    public Property<bool> IsShowScrollTableProperty
    {
        get { return _privateIsShowScrollTableProperty; }
    }
    public bool IsShowScrollTable
    {
        get { return IsShowScrollTableProperty.GetValue(); }
        set { IsShowScrollTableProperty.SetValue(value); }
    }

    readonly Property<int> _privateCurrentLvlProperty = new Property<int>();
    public Property<int> CurrentLvlProperty
    {
        get { return _privateCurrentLvlProperty; }
    }
    public int CurrentLvl
    {
        get { return CurrentLvlProperty.GetValue(); }
        set { CurrentLvlProperty.SetValue(value); }
    }

    readonly Property<string> _privateListTitleProperty = new Property<string>();
    public Property<string> ListTitleProperty
    {
        get { return _privateListTitleProperty; }
    }
    public string ListTitle
    {
        get { return ListTitleProperty.GetValue(); }
        set { ListTitleProperty.SetValue(value); }
    }

    /// <summary>
    /// GetNewCardsCount sets this to a localized count string, or to an empty string when nothing
    /// unlocks at the next town hall level.
    /// </summary>
    readonly Property<string> _privateNewCardCountProperty = new Property<string>();
    public Property<string> NewCardCountProperty
    {
        get { return _privateNewCardCountProperty; }
    }
    public string NewCardCount
    {
        get { return NewCardCountProperty.GetValue(); }
        set { NewCardCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Init resets this to false on every open. Only GetNewCardsCount sets it to true, and only
    /// when its count is above zero.
    /// </summary>
    readonly Property<bool> _privateShowNewCardProperty = new Property<bool>();
    public Property<bool> ShowNewCardProperty
    {
        get { return _privateShowNewCardProperty; }
    }
    public bool ShowNewCard
    {
        get { return ShowNewCardProperty.GetValue(); }
        set { ShowNewCardProperty.SetValue(value); }
    }

    /// <summary>
    /// InitCore sets this to true unless the player is on a VisitPlanet or the tutorial is active.
    /// Init resets it to false.
    /// </summary>
    readonly Property<bool> _privateIsCoreProperty = new Property<bool>();
    public Property<bool> IsCoreProperty
    {
        get { return _privateIsCoreProperty; }
    }
    public bool IsCore
    {
        get { return IsCoreProperty.GetValue(); }
        set { IsCoreProperty.SetValue(value); }
    }

    /// <summary>
    /// The order of steps matters. Flags are reset, the collections are cleared, the type-specific
    /// bars are added, and only then does InitCommonOptions append prices and set the title, so the
    /// prices always follow the bars in UpgradePriceCol.
    /// </summary>
    public virtual void Init(bool isUpgrade)
    {
        // These flags are reset first so that values left by InitCore or by an earlier Init do not
        // carry over.
        ShowNewCard = false;
        IsUpgrade = isUpgrade;
        IsCore = false;
        IsViewUnit = false;

        // A null building means the selection is an empty sector or an empty island, and the first
        // branch handles both.
        IBuilding building = SectorUiManager.GetBuilding();

        ClearAllCollections();
        if (building == null)
        {
            IsEmptySector = true;

            // The terrain lists are rebuilt on every open: ClearAllCollections just above empties
            // the shape list, and the type list is cleared here before it is refilled.
            if (TerrainShapeCol.Count == 0)
            {
                // Adds one popup item per enum name, in the order Enum.GetNames returns them. The
                // item holds only the name string.
                string[] shapeNames = Enum.GetNames(typeof(TerrainShape));
                foreach (var shape in shapeNames)
                {
                    TerrainShapeCol.Add(new PopupListItemContext()
                    {
                        Name = shape
                    });
                }

                TerrainTypeCol.Clear();
                string[] typeNames = Enum.GetNames(typeof(TerrainType));
                foreach (var type in typeNames)
                {
                    TerrainTypeCol.Add(new PopupListItemContext()
                    {
                        Name = type
                    });
                }
                // On a sector layer nothing is added. On an island layer InitBlankIsland adds a
                // single hit point bar.
                if (SectorUiManager.GetSectorLayerType() != SectorLayerType.Island)
                {
                    InitBlankSector(isUpgrade);
                }
                else
                {
                    // Passes false so that GetHitPointPB takes its non-upgrade branch and never
                    // dereferences the missing building.
                    InitBlankIsland(false);
                }
            }
        }
        else
        {
            IsMaxUpdateTime = building.IsMaxUpdateTime;
            IsEmptySector = false;
            BuildingType buildingType = building.GetBuildingType();

            // Only the town hall sets this. It later lets the unlock list show in the town hall
            // upgrade view.
            var setInitCommon = false;
            // The storage test is a separate if rather than part of the else-if chain below. A
            // type that also passes one of the later tests therefore runs both Init methods and
            // gets both sets of bars.
            if (buildingType.IsStorage())
            {
                if (!(building is TownhallBuilding))
                {
                    InitStorageBuilding(isUpgrade);
                }
                else
                {
                    InitTownHall(isUpgrade);
                    setInitCommon = true;
                }
            }
            if (buildingType.IsProduction())
            {
                InitProductionBuilding(isUpgrade);
            }
            else if (buildingType.IsDefense())
            {
                InitDefenses(isUpgrade);
            }
            else if (buildingType.IsArmyCamp())
            {
                InitArmyBuilding(isUpgrade);
            }
            else if (buildingType.IsClanCastle())
            {
                InitClan(isUpgrade);
            }
            else if (buildingType.IsAlchemist())
            {
                InitAlchemist(isUpgrade);
            }
            else if (buildingType.IsArmory())
            {
                InitArmory(isUpgrade);
            }
            else if (buildingType.IsBarracks())
            {
                InitBarracks(isUpgrade);
            }
            else if (buildingType.IsDecorBuilding())
            {
                InitDecorBuilding(isUpgrade);
            }

            // The scroll table shows in four cases: the town hall upgrade view with its unlocks,
            // the army camp or clan castle info view with its unit list, and the alchemist, armory
            // or barracks upgrade view when UnlockedBuildings is non-empty. For those last three,
            // the count is read after the matching Init method has cleared the list.
            IsShowScrollTable = (setInitCommon && isUpgrade)
                || ((buildingType.IsArmyCamp() || buildingType.IsClanCastle()) && !isUpgrade)
                || (buildingType.IsAlchemist() && isUpgrade && UnlockedBuildings.Count > 0)
                || (buildingType.IsArmory() && isUpgrade && UnlockedBuildings.Count > 0)
                || (buildingType.IsBarracks() && isUpgrade && UnlockedBuildings.Count > 0);
            ListTitle = Localization.Localize("UnlocksUpdate");
        }

        // Runs for both branches. For a blank sector the second argument is the IsEmptySector
        // value set just above.
        InitCommonOptions(isUpgrade, IsEmptySector);

        if (!TutorialController.IsActive)
        {
            IsShowArrowUpgrade = false;
        }
    }

    /// <summary>
    /// Tells callers whether a cooldown item is currently held. See cooldownItem for when this
    /// turns false again.
    /// </summary>
    public bool IsRunCooldown()
    {
        return cooldownItem != null;
    }

    /// <summary>
    /// A second call replaces the stored item, and only the newest item can be removed by
    /// StopCooldown. OnTick runs once at once so that TimeLeftStr is filled before the first tick
    /// arrives.
    /// </summary>
    public void StartCooldown()
    {
        cooldownItem = CooldownManager.AddCooldown(TimeLeft, OnTick, OnEnd, 0.0f, 1.0f);
        OnTick();
    }

    private void OnTick()
    {
        // The remaining time is duration minus elapsed time, cut to an int before formatting. For
        // example, a duration of 90 with 30.6 elapsed gives 59.4, which becomes 59.
        var timeLeft = cooldownItem.Duration - cooldownItem.ElapsedTime;
        TimeLeftStr = AlbevexHelper.GetTime((int)timeLeft);
    }

    /// <summary>
    /// Only unlocks the core. cooldownItem is kept until StopCooldown runs.
    /// </summary>
    private void OnEnd()
    {
        IsLockCore = false;
    }

    /// <summary>
    /// Does nothing when no item is held or when CooldownManager is unset. Once the item is null,
    /// further calls do nothing.
    /// </summary>
    public void StopCooldown()
    {
        if (cooldownItem != null && CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(cooldownItem);
            cooldownItem = null;
        }
    }
    /// <summary>
    /// The selected object must be a Core. Otherwise the as-cast yields null and the next line
    /// throws. The cooldown starts before the collections are cleared, so TimeLeftStr is already
    /// set when the window fills.
    /// </summary>
    public void InitCore()
    {
        var core = SectorUiManager.GetSelectedObj() as Core;

        TimeLeft = core.GetActivationTimeLeft();
        StartCooldown();

        ClearAllCollections();
        IsLockState = false;
        Description = Localization.Localize("CoreDescription");
        Title = Localization.Localize("CoreName");

        UpgradePriceCol.Clear();
        ResourceMap coreActivationCost = core.GetCoreActivationCost();
        // Adds one price row per resource in the activation cost. Each row's colour comes from
        // comparing the cost with the player's stored resources.
        foreach (var key in coreActivationCost.Keys)
        {
            UpgradePriceCol.Add(new PriceContext
            {
                Icon = IconKeyMap.Format("Icon_Single_{0}", key),
                Value = coreActivationCost[key],
                ValueString = ResourceType.MakeShortValue(coreActivationCost[key]),
                ColorPrice = AlbevexHelper.GetPriceColor(coreActivationCost[key], key, UserProfileManager.GetStored())
            });
        }

        // The core stays locked while any activation time is left. For example, a TimeLeft of 0
        // leaves it unlocked at once.
        IsLockCore = (TimeLeft > 0);
        IsUpgrade = false;
        IsCore = true;

        // IsCore is turned off while visiting another planet or during the tutorial, even though
        // the cost rows are still filled.
        if (Profiles.CurrentPlanet is VisitPlanet || TutorialController.IsActive)
        {
            IsCore = false;
        }

        // These flags are set directly because Units and UnlockedBuildings are not watched by
        // UpdateIsShow, and they override whatever state an earlier Init left.
        IsShowScrollTable = false;
        IsViewUnit = false;
        IsShowStringPropertys = false;
        ShowNewCard = false;

        IconName = "core_info_icon";
    }

    /// <summary>
    /// When the core is locked, shows a red message made of the localized timer text and the
    /// current TimeLeftStr. Otherwise it casts the selection to ICore and asks it to start
    /// activation, which again requires the selection to implement that interface.
    /// </summary>
    public void OnClickActiveCore()
    {
        if (IsLockCore)
        {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("CoreActivateTimer") + " " + TimeLeftStr);
        }
        else
        {
            var core = SectorUiManager.GetSelectedObj() as ICore;
            core.TryStartCoreActivation();
        }
    }


    /// <summary>
    /// Each Clear on the five watched collections fires UpdateIsShow. UnlockedBuildings and
    /// TerrainTypeCol are left untouched here.
    /// </summary>
    protected void ClearAllCollections()
    {
        ProgressBarPropertyCol.Clear();
        ConsumptionPropertyCol.Clear();
        UpgradePriceCol.Clear();
        TroopsCol.Clear();
        StringPropertyCol.Clear();
        Units.Clear();
        TerrainShapeCol.Clear();
    }

    /// <summary>
    /// Called after the type-specific Init methods, and fills in text and prices that do not depend
    /// on the building category. Apart from the two prefixes, when a building exists its name and
    /// description come from GetActiveSectorObject and the building itself, while the icon and
    /// title choices depend on HasBuilding and isUpgrade.
    /// </summary>
    protected void InitCommonOptions(bool isUpgrade, bool isBlankSector)
    {
        string titleHeader = string.Empty;
        string description = string.Empty;
        var building = SectorUiManager.GetBuilding();

        // The upgrade is locked when the next level needs a higher town hall level than the
        // profile has. A blank sector has no building, so it is never locked here.
        IsLockState = isUpgrade && building != null && building.GetNextTHLevelRequired() > UserProfileManager.Townhall.GetLevel();

        // A blank sector has no unit list, unlock list or text rows, so the three flags are forced
        // off.
        if (isBlankSector)
        {
            IsShowScrollTable = false;
            IsViewUnit = false;
            IsShowStringPropertys = false;

            if (SectorUiManager.GetSectorLayerType() == SectorLayerType.Sector)
            {
                titleHeader = Localization.Localize("BlankSector");
                // The localization key is built from the enum names of the terrain type and shape
                // followed by "Desc". For example, type name A and shape name B give the key
                // "ABDesc". A value that matches no enum member turns into its number in the key.
                description =
                    Localization.Localize(String.Format("{0}{1}{2}", (TerrainType) SectorUiManager.GetTerrainType(),
                        (TerrainShape) SectorUiManager.GetTerrainShape(), "Desc"));
            }
            else
            {
                // On an island layer the caption format takes the localized island name and the
                // profile's island level as its two arguments.
                titleHeader = string.Format(Localization.Localize("SpellInfoWindowCaption"),
                    new[] {Localization.Localize("IslandName"), UserProfileManager.GetIslandLevel().ToString()});
                description = Localization.Localize("IslandDesc");
            }
        }
        else if (SectorUiManager.HasBuilding())
        {
            titleHeader = Localization.Localize(SectorUiManager.GetActiveSectorObject().GetName());
            // Defense buildings use their description key with "Info" appended. All other
            // buildings use the key as it is.
            if (building.GetBuildingType().IsDefense())
            {
                description = Localization.Localize(building.GetDescription() + "Info");
            }
            else
            {
                description = Localization.Localize(building.GetDescription());
            }
        }
        else
        {
            titleHeader = Localization.Localize("empty");
            description = Localization.Localize("empty2");
        }

        if (!isBlankSector)
        {
            // In the upgrade view the title is set only when a next level exists. At max level,
            // Title keeps whatever value it held before.
            if (isUpgrade)
            {
                if (building.IsNextLevelExist())
                {
                    Title = string.Format(Localization.Localize("UpgradeToLevel"), building.GetLevel() + 1, Localization.Localize(SectorUiManager.GetActiveSectorObject().GetName()));
                }
            }
            else
            {
                Title = Localization.Localize(titleHeader);
                // The localized CurrentLevel text is used as a format string with the building
                // level as its argument, after a leading space, and the result is appended to the
                // name.
                string number = " " + Localization.Localize("CurrentLevel");
                Title += string.Format(number, building.GetLevel());
            }
        }
        else
        {
            Title = Localization.Localize(titleHeader);
        }

        Description = description;

        // The upgrade time is set only when a next level exists, so at max level or for a blank
        // sector UpgradeTimeStr keeps its previous value.
        if (!isBlankSector && building.IsNextLevelExist())
        {
            string ts = AlbevexHelper.GetTime(building.GetNextLevelBuildTime());
            string[] cont = ts.Split(' ');
            if (cont.Length == 1)
            {
                UpgradeTimeStr = ts;
            }
            else
            {
                UpgradeTimeStr = cont[0] + " " + cont[1];
            }

            UpgradeTimeStr = AlbevexHelper.GetTime(building.GetNextLevelBuildTime());
        }

        // Uses the building's own icon when one exists. Otherwise the icon depends on the layer: a
        // blank sector icon on a sector layer, and the island upgrade icon on an island layer.
        if (SectorUiManager.HasBuilding())
        {
            IconName = building.GetIconName();
        }
        else
        {
            if (SectorUiManager.GetSectorLayerType() == SectorLayerType.Sector)
            {
                IconName = "sector_blank";
            }
            else
            {
                IconName = "icon_island_for_upgrade";
            }
        }

        // Adds one price row per resource in the next-level build cost. Value holds the raw
        // amount, ValueString its short form, and ColorPrice compares the cost with the player's
        // stored resources.
        if (isUpgrade && building != null && building.IsNextLevelExist())
        {
            ResourceMap nextLevelResourceMap = building.GetNextLevelBuildCost();
            foreach (var key in nextLevelResourceMap.Keys)
            {
                UpgradePriceCol.Add(new PriceContext
                {
                    Icon = IconKeyMap.Format("Icon_Single_{0}", key),
                    Value = nextLevelResourceMap[key],
                    ValueString = ResourceType.MakeShortValue(nextLevelResourceMap[key]),
                    ColorPrice = AlbevexHelper.GetPriceColor(nextLevelResourceMap[key], key, UserProfileManager.GetStored())
                });
            }
        }
    }

    private void InitTownHall(bool isUpgrade)
    {
        // The town hall is read through its storage interface, because its info view reuses the
        // storage capacity bars.
        var storageBuilding = SectorUiManager.GetBuilding<IStorageBuilding>();

        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));

        if (!isUpgrade)
        {
            // The counter rises for every key, not only matching ones, so only the first three
            // capacity keys are checked. For example, with keys Food, Gold, Premium and a fourth
            // key, the Gold and Premium bars are added and the loop stops before the fourth.
            int counter = 0;
            foreach (var resourceType in storageBuilding.GetStorageCapacity().Keys)
            {
                counter++;
                if (resourceType.Category == ResourceCategory.Gold || resourceType.Category == ResourceCategory.Premium)
                {
                    ProgressBarPropertyCol.Add(GetCapacityPB(isUpgrade, resourceType));
                }

                if (counter >= 3)
                {
                    break;
                }
            }
        }
        else
        {
            // The view targets the next town hall level. GetNewCardsCount gets level + 1 directly,
            // while the three Add methods get the current level and add 1 themselves, so all of
            // them compare against the same target level.
            NewCardCount = GetNewCardsCount(storageBuilding.GetLevel() + 1);
            IsUnitsExist = false;

            // The buildings that unlock at the next town hall level go first. Units, spells and
            // weapons are then appended to the same list, in that order.
            var unHouse = SectorUiManager.GetUnlockedBuildingsByTH(storageBuilding.GetLevel() + 1);
            UnlockedBuildings.Clear();
            foreach (var scrollTableItemContext in unHouse)
            {
                UnlockedBuildings.Add(scrollTableItemContext);
            }

            AddUnitsToUpgrade(storageBuilding.GetLevel());
            AddSpellToUpgrade(storageBuilding.GetLevel());
            AddWeaponsToUpgrade(storageBuilding.GetLevel());

        }
    }

    /// <summary>
    /// For each unit type index, looks up the data for the level above the player's current one. It
    /// lists that unit when the data exists, is sellable, and requires exactly the next town hall
    /// level. For example, with the town hall at 4, a unit at level 2 whose level-3 data needs town
    /// hall 5 is added with its icon name plus "_normal".
    /// </summary>
    private void AddUnitsToUpgrade(int bLevel)
    {
        var barracksBuilding = SectorUiManager.GetBuilding<IBarracksBuilding>();
        var unitsByLevelArr = UserProfileManager.GetUnitsLevelMap();
        for (int i = 0; i < unitsByLevelArr.Length; i++)
        {
            var careerLvl = unitsByLevelArr[i];
            var unit = GameDataManager.GetUnit(i, careerLvl + 1);
            if (unit != null && unit.IsSold && unit.MinTHLevel == bLevel + 1)
            {
                UnlockedBuildings.Add(new ScrollTableItemContext
                {
                    Icon = unit.Icon + "_normal",
                    RareCard = unit.RareCard
                });
            }
        }
    }

    /// <summary>
    /// Index 0 of the weapon level map is skipped. A weapon's next level is listed only if building
    /// data can be found for its type, and that building's icon is shown with the weapon's small
    /// icon and background on top.
    /// </summary>
    private void AddWeaponsToUpgrade(int bLevel)
    {
        var weaponByLevelArr = UserProfileManager.GetWeaponLevelMap();
        for (int i = 0; i < weaponByLevelArr.Length; i++)
        {
            if (i == 0)
            {
                continue;
            }

            var careerLvl = weaponByLevelArr[i];
            var defence = GameDataManager.GetWeapon(i, careerLvl + 1);
            if (defence != null && defence.MinTHLevel == bLevel + 1)
            {
                var building = GameDataManager.GetBuildingDataForWeapon(defence.TypeID, UserProfileManager.GetWeaponLevelMap());

                if (building != null)
                {
                    UnlockedBuildings.Add(new ScrollTableItemContext
                    {
                        Icon = building.Icon,
                        Is32Bit = true,
                        RareCard = defence.RareCard,
                        IsWeapon = true,
                        IconSmall = defence.Icon,
                        IconBg = defence.GetBgSmallIcon(defence.Icon)
                    });
                }
            }
        }
    }

    /// <summary>
    /// Same rule as the weapons: index 0 is skipped and the next level must require exactly bLevel
    /// + 1. Unlike the units, spells are not filtered on IsSold.
    /// </summary>
    private void AddSpellToUpgrade(int bLevel)
    {
        var spellByLevelArr = UserProfileManager.GetSpellsLevelMap();
        for (int i = 0; i < spellByLevelArr.Length; i++)
        {
            if (i == 0)
            {
                continue;
            }

            var careerLvl = spellByLevelArr[i];
            var spell = GameDataManager.GetSpell(i, careerLvl + 1);
            if (spell != null && spell.MinTHLevel == bLevel + 1)
            {
                UnlockedBuildings.Add(new ScrollTableItemContext
                {
                    Icon = spell.Icon,
                    Is32Bit = true,
                    RareCard = spell.RareCard
                });
            }
        }
    }

    /// <summary>
    /// Counts every unit, spell and weapon whose next level requires exactly tHLevel. As a side
    /// effect it turns on ShowNewCard when the count is above zero. Its tests differ from the Add
    /// methods, since it has no IsSold filter and no index-0 skip, so the count and the listed
    /// items need not match.
    /// </summary>
    private string GetNewCardsCount(int tHLevel)
    {
        int counter = 0;
        var units = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
        foreach (var oldIt in units)
        {
            var it = GameDataManager.GetUnit(oldIt.TypeID, oldIt.Level + 1);
            if (it != null && it.MinTHLevel == tHLevel)
            {
                counter++;
            }
        }
        var spells = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
        foreach (var oldIt in spells)
        {
            var it = GameDataManager.GetSpell(oldIt.TypeID, oldIt.Level + 1);
            if (it != null && it.MinTHLevel == tHLevel)
            {
                counter++;
            }
        }
        var weapons = GameDataManager.GetAllDefenceWeapon(UserProfileManager.GetWeaponLevelMap());
        foreach (var oldIt in weapons)
        {
            var it = GameDataManager.GetWeapon(oldIt.TypeID, oldIt.Level + 1);
            if (it != null && it.MinTHLevel == tHLevel)
            {
                counter++;
            }
        }
        if (counter > 0)
        {
            ShowNewCard = true;
            return string.Format(Localization.Get("NeWCardCount"), counter);
        }
        return string.Empty;
    }
    /// <summary>
    /// Adds a hit point bar and then one capacity bar for every key in the storage capacity map, in
    /// the order the map gives them.
    /// </summary>
    private void InitStorageBuilding(bool isUpgrade)
    {
        var storageBuilding = SectorUiManager.GetBuilding<IStorageBuilding>();

        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));

        foreach (var resourceType in storageBuilding.GetStorageCapacity().Keys)
        {
            ProgressBarPropertyCol.Add(GetCapacityPB(isUpgrade, resourceType));
        }
    }

    /// <summary>
    /// GetCapacityPB reads the building as IStorageBuilding, so this path relies on the production
    /// building also implementing that interface.
    /// </summary>
    private void InitProductionBuilding(bool isUpgrade)
    {
        var productionBuilding = SectorUiManager.GetBuilding<IProductionBuilding>();

        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
        ProgressBarPropertyCol.Add(GetCapacityPB(isUpgrade, productionBuilding.GetProducedResourceType()));
        ProgressBarPropertyCol.Add(GetProductionPB(isUpgrade, productionBuilding.GetProducedResourceType()));
    }

    private void InitArmyBuilding(bool isUpgrade)
    {
        var armyBuilding = SectorUiManager.GetBuilding<IArmyBuilding>();

        // The unit list is built first, and then the hit point and troop capacity bars are added.
        ShowUnitList(isUpgrade, armyBuilding);

        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
        ProgressBarPropertyCol.Add(GetTroopCapacityPB(isUpgrade));
    }

    private void ShowUnitList(bool isUpgrade, IArmyBuilding armyBuilding)
    {
        if (!isUpgrade)
        {
            Units.Clear();

            IsUnitsExist = armyBuilding.GetUsedSpace() != 0;

            // Groups identical unit ids and sorts the groups by id. For example, units [3, 1, 3]
            // give a group for id 1 with count 1 and a group for id 3 with count 2, and each
            // group's count becomes its label.
            var itemsList = armyBuilding.Units.GroupBy(key => key).OrderBy(item => item.Key).ToList();
            foreach (var item in itemsList)
            {
                Units.Add(new ScrollTableItemContext
                {
                    Icon = string.Format("{0}_normal", GetUnitData(item.Key).Icon),
                    LabelUnit = item.Count().ToString(),
                    RareCard = GetUnitData(item.Key).RareCard
                });
            }
        }
    }

    /// <summary>
    /// Same unit list as army camps, but only a hit point bar and no troop capacity bar.
    /// </summary>
    private void InitClan(bool isUpgrade)
    {
        var armyBuilding = SectorUiManager.GetBuilding<IArmyBuilding>();
        ShowUnitList(isUpgrade, armyBuilding);
        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
    }

    private void InitDecorBuilding(bool isUpgrade)
    {
        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
    }


    /// <summary>
    /// Turns the researcher coefficient into a bar. The description shows 100 plus the current
    /// coefficient as a percentage, computed as a number before "%" is appended, so a coefficient
    /// of 15 reads "115%". In the upgrade view, FonValue is next divided by max and MainValue is
    /// current divided by max. AddedValue shows the step, such as "+5%" going from 15 to 20, and
    /// stays empty at max level. In the info view the bar is full.
    /// </summary>
    private ProgressBarContext GetReasearcherPcntPB(bool isUpgrade, string localKey,
        string iconSprite)
    {
        var nextBonus = 0f;
        var addedValue = string.Empty;
        var building = SectorUiManager.GetBuilding();

        var lastResearcherBuilding = building.GetBuildingData<ResearcherBuildingData>();
        var nextResearcherBuilding = building.GetNextBuildingData<ResearcherBuildingData>();
        var lastMaxResearcherBuilding = building.GetLastBuildingData<ResearcherBuildingData>();
        if (isUpgrade)
        {
            nextBonus = NormValue(lastMaxResearcherBuilding.Сoefficient, nextResearcherBuilding.Сoefficient);
            if (!building.IsMaxLevel())
            {
                var add = nextResearcherBuilding.Сoefficient - lastResearcherBuilding.Сoefficient;
                addedValue = (add > 0 ? "+" : string.Empty) + add + "%";
            }
        }

        var researcher = new ProgressBarContext();
        if (building != null)
        {
            researcher.Description = string.Format(Localization.Localize(localKey),
                (100 + lastResearcherBuilding.Сoefficient + "%"));
        }
        researcher.AddedValue = addedValue;
        researcher.FonValue = nextBonus;
        researcher.MainValue = isUpgrade ? NormValue(lastMaxResearcherBuilding.Сoefficient, lastResearcherBuilding.Сoefficient) : 1f;
        researcher.Icon = iconSprite;
        researcher.IsGreen = true;
        return researcher;
    }

    /// <summary>
    /// Barracks, armory and alchemist differ only in the localization key and icon passed to the
    /// researcher bar. In the upgrade view each clears UnlockedBuildings before Init evaluates
    /// IsShowScrollTable.
    /// </summary>
    private void InitBarracks(bool isUpgrade)
    {
        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
        ProgressBarPropertyCol.Add(GetReasearcherPcntPB(isUpgrade, "UnitsHPPcnt", ICON_HEART_NAME));
        if (isUpgrade)
        {
            UnlockedBuildings.Clear();
        }
    }

    private void InitArmory(bool isUpgrade)
    {
        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
        ProgressBarPropertyCol.Add(GetReasearcherPcntPB(isUpgrade, "ReducedDamagePcnt", ICON_DAMAGE_PER_SECOND_NAME));
        if (isUpgrade)
        {
            UnlockedBuildings.Clear();
        }
    }

    private void InitAlchemist(bool isUpgrade)
    {
        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));
        ProgressBarPropertyCol.Add(GetReasearcherPcntPB(isUpgrade, "MPGenerationPcnt", ICON_MANA_NAME));
        if (isUpgrade)
        {
            UnlockedBuildings.Clear();
        }
    }

    /// <summary>
    /// A blank sector adds no bars, so IsShowProgressbars is left at whatever the last collection
    /// change set it to.
    /// </summary>
    private void InitBlankSector(bool isUpgrade)
    {
    }

    /// <summary>
    /// The isUpgrade argument is ignored, and the hit point bar is always built in its non-upgrade
    /// form because there is no building.
    /// </summary>
    private void InitBlankIsland(bool isUpgrade)
    {
        ProgressBarPropertyCol.Add(GetHitPointPB(false));
    }

    private void InitDefenses(bool isUpgrade)
    {
        var defenseBuilding = SectorUiManager.GetBuilding<IDefenseBuilding>();

        ProgressBarPropertyCol.Add(GetHitPointPB(isUpgrade));

        // Adds three text rows: attack range, splash radius and the localized target types, each
        // as a name and a value string.
        StringPropertyCol.Add(new StringPropertyContext
        {
            Name = Localization.Localize("AttackRangeWI"),
            Value = defenseBuilding.GetAttackRange().ToString()
        });
        StringPropertyCol.Add(new StringPropertyContext
        {
            Name = Localization.Localize("SplashRangeWI"),
            Value = defenseBuilding.GetSplashRadius().ToString()
        });

        StringPropertyCol.Add(new StringPropertyContext
        {
            Name = Localization.Localize("TargetsWI"),
            Value = Localization.Localize(defenseBuilding.GetTargetTypes())
        });
    }

    /// <summary>
    /// When there is no next level, its capacity falls back to the last level's capacity. In the
    /// upgrade view, with last 10000, current 5000 and next 7500, MainValue is 0.5, FonValue is
    /// 0.75 and AddedValue is "+2500". In the info view, MainValue is stored over capacity, so 1250
    /// stored out of 5000 gives 0.25.
    /// </summary>
    private ProgressBarContext GetCapacityPB(bool isUpgrade, ResourceType resourceType)
    {
        var storageBuilding = SectorUiManager.GetBuilding<IStorageBuilding>();

        var capacity = new ProgressBarContext();

        var nextCapacity = 0f;
        var added = string.Empty;

        var lastLevelStorageCapacity = storageBuilding.GetLastLevelStorageCapacity();
        var nextLevelStorageCapacity = storageBuilding.GetNextLevelStorageCapacity();
        var storageCapacity = storageBuilding.GetStorageCapacity();

        if (nextLevelStorageCapacity == null)
        {
            nextLevelStorageCapacity = lastLevelStorageCapacity;
        }

        var lastBCapacityValue = lastLevelStorageCapacity[resourceType];
        var nextBCapacityValue = nextLevelStorageCapacity[resourceType];
        var curBCapacityValue = storageCapacity[resourceType];

        if (isUpgrade)
        {
            nextCapacity = NormValue(lastBCapacityValue, nextBCapacityValue);
            if (nextBCapacityValue - curBCapacityValue > 0)
            {
                added = string.Format("+{0}", nextBCapacityValue - curBCapacityValue);
            }
        }

        if (isUpgrade)
        {
            capacity.Description = string.Format(Localization.Localize("CapacityWI2"), storageBuilding.GetStorageCapacity()[resourceType]);
        }
        else
        {
            capacity.Description = string.Format(Localization.Localize("CapacityWI"),
                (int) storageBuilding.GetStoredAmount(resourceType),
                storageBuilding.GetStorageCapacity()[resourceType]);
        }
        capacity.AddedValue = added;
        capacity.FonValue = nextCapacity;
        capacity.MainValue = isUpgrade ? NormValue(lastBCapacityValue, curBCapacityValue) : NormValue(curBCapacityValue, (int) storageBuilding.GetStoredAmount(resourceType));
        capacity.Icon = IconKeyMap.Format("Icon_Multiple_{0}", resourceType);
        capacity.IsOrange = true;
        // In edit mode the stored amount is copied into CapacityVal. When several capacity bars
        // are built, the last resource processed wins.
        if (IsEditMode)
        {
            CapacityVal = (int)storageBuilding.GetStoredAmount(resourceType);
        }
        return capacity;
    }

    /// <summary>
    /// MainValue is current over last-level production in both views. In the upgrade view
    /// AddedValue is the next-level gain. In the info view it is the gain from the production
    /// factor: production 200 with factor 1.5 gives floor(300) minus 200, shown as "+100". The
    /// description shows the first non-zero entry of the production map, which may belong to a
    /// different resource than resourceType.
    /// </summary>
    private ProgressBarContext GetProductionPB(bool isUpgrade, ResourceType resourceType)
    {
        var productionBuilding = SectorUiManager.GetBuilding<IProductionBuilding>();

        var nextProduction = 0f;
        var added = string.Empty;

        var lastLevelResourceProduction = productionBuilding.GetLastLevelResourceProduction();
        var nextLevelResourceProduction = productionBuilding.GetNextLevelResourceProduction();
        var resourceProduction = productionBuilding.GetResourceProduction();

        if (nextLevelResourceProduction == null)
        {
            nextLevelResourceProduction = lastLevelResourceProduction;
        }

        int lastProdValue = lastLevelResourceProduction[resourceType];
        int nextProdValue = nextLevelResourceProduction[resourceType];
        int curProdValue = resourceProduction[resourceType];


        if (isUpgrade)
        {
            nextProduction = NormValue(lastProdValue, nextProdValue);
            if (nextProdValue - @curProdValue > 0)
            {
                added = string.Format("+{0}", nextProdValue - curProdValue);
            }
        }
        else
        {
            int newProdValue = productionBuilding.GetResourceProduction()[resourceType];
            int newProdIncrease = Mathf.FloorToInt(productionBuilding.GetProductionFactor()*newProdValue);
            if (newProdIncrease - newProdValue > 0)
            {
                added = string.Format("+{0}", newProdIncrease - newProdValue);
            }
        }

        return new ProgressBarContext
        {
            Description = string.Format(Localization.Localize("ProductionRateWI"), productionBuilding.GetResourceProduction().GetFirstNonZero().Value),
            AddedValue = added,
            FonValue = nextProduction,
            MainValue = NormValue(lastProdValue, curProdValue),
            Icon = IconKeyMap.Format("Icon_Single_{0}", resourceType),
            IsOrange = true
        };
    }

    /// <summary>
    /// In the upgrade view, last-level HP 2000, current 1000 and next 1500 give MainValue 0.5,
    /// FonValue 0.75 and AddedValue "+500". In the info view the bar is full. When there is no
    /// building, the description uses the island HP on an island layer and is left unset otherwise.
    /// </summary>
    private ProgressBarContext GetHitPointPB(bool isUpgrade)
    {
        float nextBHitPointValue = 0f;
        var added = string.Empty;
        IBuilding building = SectorUiManager.GetBuilding();

        if (isUpgrade)
        {
            nextBHitPointValue = NormValue(building.GetLastLevelHP(), building.GetNextLevelHP());
            if (building.GetNextLevelHP() - building.GetHP() > 0)
            {
                added = string.Format("+{0}", building.GetNextLevelHP() - building.GetHP());
            }
        }

        var hp = new ProgressBarContext();
        if (building != null)
        {
            hp.Description = string.Format(Localization.Localize("HitpointsDescUI"), building.GetHP());
        }
        else if (SectorUiManager.GetSelectedSector().GetSectorLayerType() == SectorLayerType.Island)
        {
            hp.Description = string.Format(Localization.Localize("HitpointsDescUI"), UserProfileManager.GetCurrentLevelIslandHp());
        }

        hp.AddedValue = added;
        hp.FonValue = nextBHitPointValue;
        hp.MainValue = isUpgrade ? NormValue(building.GetLastLevelHP(), building.GetHP()) : 1f;
        hp.Icon = ICON_HEART_NAME;
        hp.IsGreen = true;
        return hp;
    }

    private ProgressBarContext GetManaPB(bool isUpgrade)
    {
        var nextValue = 0f;
        var added = string.Empty;
        var building = SectorUiManager.GetBuilding();
        int curVal = UserProfileManager.GetManaOfLevel(building.GetLevel());
        int nextVal = UserProfileManager.GetManaOfLevel(building.GetLevel() + 1);
        int lastVal = UserProfileManager.GetManaOfLevel(building.GetLastLevel());
        if (isUpgrade)
        {
            nextValue = NormValue(lastVal, nextVal);
            if (nextVal - curVal > 0)
            {
                added = string.Format("+{0}", nextVal - curVal);
            }
        }

        return new ProgressBarContext
        {
            Description = string.Format(Localization.Localize("AlchemistMana"), curVal),
            AddedValue = added,
            FonValue = nextValue,
            MainValue = isUpgrade ? NormValue(lastVal, curVal) : 1f,
            Icon = ICON_MANA_NAME,
            IsGreen = true
        };
    }

    private ProgressBarContext GetDamagePerSecondPB(bool isUpgrade)
    {
        var defenseBuilding = SectorUiManager.GetBuilding<IDefenseBuilding>();

        float nextDPSValue = 0f;
        string added = string.Empty;

        if (isUpgrade)
        {
            nextDPSValue = NormValue((int)defenseBuilding.GetLastLevelDamagePerSecond(),
                (int)defenseBuilding.GetNextLevelDamagePerSecond());

            if (defenseBuilding.GetNextLevelDamagePerSecond() - defenseBuilding.GetDamagePerSecond() > 0)
            {
                added = string.Format("+{0}", (int)(defenseBuilding.GetNextLevelDamagePerSecond() - defenseBuilding.GetDamagePerSecond()));
            }
        }

        return new ProgressBarContext
        {
            Description = string.Format(Localization.Localize("DamagePerSecondWI"),
            (int)defenseBuilding.GetDamagePerSecond()),
            AddedValue = added,
            FonValue = nextDPSValue,
            MainValue = NormValue(defenseBuilding.GetLastLevelDamagePerSecond(), (int)defenseBuilding.GetDamagePerSecond()),
            Icon = ICON_DAMAGE_PER_SECOND_NAME,
            IsViolet = true
        };
    }

    /// <summary>
    /// In the info view both values are used space over capacity, so 30 used out of 40 gives 0.75
    /// for each. In the upgrade view they become next over last-level capacity and current over
    /// last-level capacity. The "+" text appears only when both HP and troop capacity rise at the
    /// next level.
    /// </summary>
    private ProgressBarContext GetTroopCapacityPB(bool isUpgrade)
    {
        var armyBuilding = SectorUiManager.GetBuilding<IArmyBuilding>();

        float nextTroopCapacityValue = NormValue(armyBuilding.GetTroopsCapacity(), armyBuilding.GetUsedSpace());
        string added = string.Empty;
        var curTroopCapacityValue = NormValue(armyBuilding.GetTroopsCapacity(), armyBuilding.GetUsedSpace());

        if (isUpgrade)
        {
            if (armyBuilding.GetNextLevelHP() - armyBuilding.GetHP() > 0 &&
                armyBuilding.GetNextLevelTroopsCapacity() - armyBuilding.GetTroopsCapacity() > 0)
            {
                added = string.Format("+{0}",
                    armyBuilding.GetNextLevelTroopsCapacity() - armyBuilding.GetTroopsCapacity());
            }
            nextTroopCapacityValue = NormValue(armyBuilding.GetLastLevelTroopsCapacity(), armyBuilding.GetNextLevelTroopsCapacity());
            curTroopCapacityValue = NormValue(armyBuilding.GetLastLevelTroopsCapacity(),
                armyBuilding.GetTroopsCapacity());
        }

        return new ProgressBarContext
        {
            Description =
                string.Format(Localization.Localize("TroopCapacityWI"), armyBuilding.GetUsedSpace(),
                    armyBuilding.GetTroopsCapacity()),
            AddedValue = added,
            FonValue = nextTroopCapacityValue,
            MainValue = curTroopCapacityValue,
            Icon = ICON_TROOP_CAPACITY_NAME,
            IsViolet = true
        };
    }


    /// <summary>
    /// The int values are cast to float before dividing, so (4, 1) gives 0.25 rather than integer
    /// 0.
    /// </summary>
    private float NormValue(int maxVal, int currentVal)
    {
        return NormValue((float)maxVal, currentVal);
    }

    /// <summary>
    /// The arguments are the maximum first and the current value second. A current value of 0 gives
    /// 0 without dividing. A non-zero current value over a zero maximum gives a float infinity
    /// rather than an exception.
    /// </summary>
    private float NormValue(float maxVal, float currentVal)
    {
        return (currentVal != 0) ? currentVal / maxVal : 0;
    }


    /// <summary>
    /// Plays the tap sound first, and then asks the selected building to start its upgrade. There
    /// is no null check on the building.
    /// </summary>
    public void OnClickUpgrade()
    {
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        var building = SectorUiManager.GetBuilding();
        building.TryStartUpgrade();
    }

    readonly Property<bool> _privateIsEditModeProperty = new Property<bool>();

    public Property<bool> IsEditModeProperty
    {
        get { return _privateIsEditModeProperty; }
    }

    /// <summary>
    /// Read by GetCapacityPB to decide whether to copy the stored amount into CapacityVal.
    /// </summary>
    public bool IsEditMode
    {
        get { return IsEditModeProperty.GetValue(); }
        set { IsEditModeProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsEmptySectorProperty = new Property<bool>();

    public Property<bool> IsEmptySectorProperty
    {
        get { return _privateIsEmptySectorProperty; }
    }

    /// <summary>
    /// Init sets this from whether a building is selected and passes it on to InitCommonOptions.
    /// </summary>
    public bool IsEmptySector
    {
        get { return IsEmptySectorProperty.GetValue(); }
        set { IsEmptySectorProperty.SetValue(value); }
    }

    readonly Property<bool> _privateIsChangeCapacityProperty = new Property<bool>();

    public Property<bool> IsChangeCapacityProperty
    {
        get { return _privateIsChangeCapacityProperty; }
    }

    public bool IsChangeCapacity
    {
        get { return IsChangeCapacityProperty.GetValue(); }
        set { IsChangeCapacityProperty.SetValue(value); }
    }

    readonly Collection<PopupListItemContext> _privateTerrainShapeCol = new Collection<PopupListItemContext>();

    /// <summary>
    /// Filled with TerrainShape names only when Init opens an empty sector. ClearAllCollections
    /// empties it on every Init and InitCore.
    /// </summary>
    public Collection<PopupListItemContext> TerrainShapeCol
    {
        get { return _privateTerrainShapeCol; }
    }
    readonly Collection<PopupListItemContext> _privateTerrainTypeCol = new Collection<PopupListItemContext>();

    /// <summary>
    /// Unlike the shape list, this list is cleared only inside Init's empty-sector branch, just
    /// before it is refilled.
    /// </summary>
    public Collection<PopupListItemContext> TerrainTypeCol
    {
        get { return _privateTerrainTypeCol; }
    }




    readonly Property<int> _privateCapacityValProperty = new Property<int>();
    public Property<int> CapacityValProperty
    {
        get { return _privateCapacityValProperty; }
    }
    /// <summary>
    /// Holds the stored amount captured by GetCapacityPB in edit mode. Outside edit mode nothing in
    /// this class writes it.
    /// </summary>
    public int CapacityVal
    {
        get { return CapacityValProperty.GetValue(); }
        set { CapacityValProperty.SetValue(value); }
    }

}
