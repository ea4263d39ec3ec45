/*
 * Backs one shop card with observable properties for its text, prices, lock state and slot counts.
 * Setting ProductType recomputes the treasure, shield and editor-mode flags. Setting TownHallLevel
 * rebuilds LockMessage from TownHallLevel and ArmoryLevel, so ArmoryLevel must be set first for
 * the message to use it. OnClickBtn lets the tutorial veto the click and then routes it by
 * ProductType. Building, shield and treasure cards go to the root context's ShopContext.
 * Editor-mode cards ask the sector UI manager to change the selected sector, going back on success
 * and showing a red message on failure.
 */
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model.sectors;

public class ShopItemContext : Context
{
    /// <summary>
    /// Catalog entry behind the card. The lock-message handler does nothing while it is null, the
    /// tutorial check receives it, and treasure clicks cast it to TreasureData.
    /// </summary>
    public ProductData Data;

    /// <summary>
    /// Each value below follows one pattern: a private readonly Property holds the value, a getter
    /// exposes that Property, and a plain property reads and writes through it.
    /// </summary>
    private readonly Property<string> _privatePriceUSDProperty = new Property<string>();
    public Property<string> PriceUSDProperty 
    { get { return _privatePriceUSDProperty; } }
    public string PriceUSD 
    { get { return PriceUSDProperty.GetValue(); } set { PriceUSDProperty.SetValue(value); } }

    private readonly Property<string> _privateGemPrizeProperty = new Property<string>();
    public Property<string> GemPrizeProperty 
    { get { return _privateGemPrizeProperty; } }
    public string GemPrize 
    { get { return GemPrizeProperty.GetValue(); } set { GemPrizeProperty.SetValue(value); } }

    private readonly Property<string> _privateCooldownTimeProperty = new Property<string>();
    public Property<string> CooldownTimeProperty 
    { get { return _privateCooldownTimeProperty; } }
    public string CooldownTime 
    { get { return CooldownTimeProperty.GetValue(); } set { CooldownTimeProperty.SetValue(value); } }

    private readonly Property<string> _privateIconPrizeProperty = new Property<string>();
    public Property<string> IconPrizeProperty 
    { get { return _privateIconPrizeProperty; } }
    public string IconPrize 
    { get { return IconPrizeProperty.GetValue(); } set { IconPrizeProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsTreasureCardProperty = new Property<bool>();
    public Property<bool> IsTreasureCardProperty 
    { get { return _privateIsTreasureCardProperty; } }
    public bool IsTreasureCard 
    { get { return IsTreasureCardProperty.GetValue(); } set { IsTreasureCardProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsShowArrowProperty = new Property<bool>();
    public Property<bool> IsShowArrowProperty 
    { get { return _privateIsShowArrowProperty; } }
    public bool IsShowArrow 
    { get { return IsShowArrowProperty.GetValue(); } set { IsShowArrowProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsShieldCardProperty = new Property<bool>();
    public Property<bool> IsShieldCardProperty 
    { get { return _privateIsShieldCardProperty; } }
    public bool IsShieldCard 
    { get { return IsShieldCardProperty.GetValue(); } set { IsShieldCardProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsEditorModeCardProperty = new Property<bool>();
    public Property<bool> IsEditorModeCardProperty 
    { get { return _privateIsEditorModeCardProperty; } }
    public bool IsEditorModeCard 
    { get { return IsEditorModeCardProperty.GetValue(); } set { IsEditorModeCardProperty.SetValue(value); } }

    /// <summary>
    /// Island cards are left out of ShopContext's count of open unlocked slots.
    /// </summary>
    private readonly Property<bool> _privateIsIslandCardProperty = new Property<bool>();
    public Property<bool> IsIslandCardProperty 
    { get { return _privateIsIslandCardProperty; } }
    public bool IsIslandCard 
    { get { return IsIslandCardProperty.GetValue(); } set { IsIslandCardProperty.SetValue(value); } }

    /// <summary>
    /// Required town hall level; -1 selects the maximum-number-reached message. Every change
    /// rebuilds LockMessage.
    /// </summary>
    private readonly Property<int> _privateTownHallLevelProperty = new Property<int>();
    public Property<int> TownHallLevelProperty 
    { get { return _privateTownHallLevelProperty; } }
    public int TownHallLevel 
    { get { return TownHallLevelProperty.GetValue(); } set { TownHallLevelProperty.SetValue(value); } }

    /// <summary>
    /// When above zero it wins over TownHallLevel in LockMessage. It is read only when
    /// TownHallLevel changes, so setting it later leaves the message as it was.
    /// </summary>
    private readonly Property<int> _privateArmoryLevelProperty = new Property<int>();
    public Property<int> ArmoryLevelProperty 
    { get { return _privateArmoryLevelProperty; } }
    public int ArmoryLevel 
    { get { return ArmoryLevelProperty.GetValue(); } set { ArmoryLevelProperty.SetValue(value); } }

    private readonly Property<string> _privateLockMessageProperty = new Property<string>();
    public Property<string> LockMessageProperty 
    { get { return _privateLockMessageProperty; } }
    public string LockMessage 
    { get { return LockMessageProperty.GetValue(); } set { LockMessageProperty.SetValue(value); } }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty 
    { get { return _privateNameProperty; } }
    public string Name 
    { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

    /// <summary>
    /// ShopContext skips locked cards when counting open slots. A locked shield card shows its
    /// cooldown instead of being built.
    /// </summary>
    private readonly Property<bool> _privateIsLockProperty = new Property<bool>();
    public Property<bool> IsLockProperty 
    { get { return _privateIsLockProperty; } }
    public bool IsLock 
    { get { return IsLockProperty.GetValue(); } set { IsLockProperty.SetValue(value); } }
    private readonly Collection<PriceContext> _privatePriceCol = new Collection<PriceContext>(false);
    public Collection<PriceContext> PriceCol 
    { get { return _privatePriceCol; } }

    /// <summary>
    /// ShopContext counts MaxCount minus CurrentCount as the open slots of an unlocked card, for
    /// example 5 minus 2 gives 3.
    /// </summary>
    private readonly Property<int> _privateMaxCountProperty = new Property<int>();
    public Property<int> MaxCountProperty 
    { get { return _privateMaxCountProperty; } }
    public int MaxCount 
    { get { return MaxCountProperty.GetValue(); } set { MaxCountProperty.SetValue(value); } }

    private readonly Property<int> _privateCurrentCountProperty = new Property<int>();
    public Property<int> CurrentCountProperty 
    { get { return _privateCurrentCountProperty; } }
    public int CurrentCount 
    { get { return CurrentCountProperty.GetValue(); } set { CurrentCountProperty.SetValue(value); } }

    private readonly Property<string> _privateBuildingTimeStrProperty = new Property<string>();
    public Property<string> BuildingTimeStrProperty 
    { get { return _privateBuildingTimeStrProperty; } }
    public string BuildingTimeStr 
    { get { return BuildingTimeStrProperty.GetValue(); } set { BuildingTimeStrProperty.SetValue(value); } }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty 
    { get { return _privateDescriptionProperty; } }
    public string Description 
    { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty 
    { get { return _privateIconProperty; } }
    public string Icon 
    { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsShowDescriptionProperty = new Property<bool>();
    public Property<bool> IsShowDescriptionProperty 
    { get { return _privateIsShowDescriptionProperty; } }
    public bool IsShowDescription 
    { get { return IsShowDescriptionProperty.GetValue(); } set { IsShowDescriptionProperty.SetValue(value); } }
    /// <summary>
    /// Flips the description flag, so two calls restore the original state.
    /// </summary>
    public void ChangeShowDescription() { IsShowDescription = !IsShowDescription; }

    private readonly Property<int> _privateTypeIDProperty = new Property<int>();
    public Property<int> TypeIDProperty 
    { get { return _privateTypeIDProperty; } }
    public int TypeID 
    { get { return TypeIDProperty.GetValue(); } set { TypeIDProperty.SetValue(value); } }

    /// <summary>
    /// Setting this recomputes the card-kind flags and picks OnClickBtn's branch.
    /// </summary>
    private readonly Property<ShopContext.ProductType> _privateProductTypeProperty = new Property<ShopContext.ProductType>();
    public Property<ShopContext.ProductType> ProductTypeProperty 
    { get { return _privateProductTypeProperty; } }
    public ShopContext.ProductType ProductType 
    { get { return ProductTypeProperty.GetValue(); } set { ProductTypeProperty.SetValue(value); } }
    
    /// <summary>
    /// Passed to the sector UI manager for editor-mode changes. Shield cooldown lookups use TypeID
    /// instead.
    /// </summary>
    private readonly Property<int> _privateItemIdProperty = new Property<int>();
    public Property<int> ItemIdProperty 
    { get { return _privateItemIdProperty; } }
    public int ItemId 
    { get { return ItemIdProperty.GetValue(); } set { ItemIdProperty.SetValue(value); } }

    /// <summary>
    /// Plain auto-property, not a Property, so setting it raises no change event.
    /// </summary>
    public int SortOrder { get; set; }

    /// <summary>
    /// Wires the change handlers once, so the derived values follow their sources for the card's
    /// whole life.
    /// </summary>
    public ShopItemContext()
    {
        IsLockProperty.OnChange += OnChangeIsLock;
        TownHallLevelProperty.OnChange += OnChangeTownHallLevel;
        ProductTypeProperty.OnChange += OnChangeProductType;
    }

    private void OnChangeIsLock()
    {
    }

    /// <summary>
    /// Picks one localized text. A level of -1 means the build limit is reached. Otherwise a
    /// positive ArmoryLevel asks for an armory upgrade, and the remaining case asks for the given
    /// town hall level. For example, TownHallLevel 4 with ArmoryLevel 0 gives the town hall message
    /// with 4.
    /// </summary>
    private void OnChangeTownHallLevel()
    {
        if (Data == null)
            return;

        if (TownHallLevel == -1)
            LockMessage = string.Format(Localization.Localize("BuildingMaxNumberReachedMessage"));
        else if (ArmoryLevel > 0)
            LockMessage = string.Format(Localization.Localize("UpgradeToLevelArmory"), ArmoryLevel);
        else
            LockMessage = string.Format(Localization.Localize("UpgradeToLevelTownHall"), TownHallLevel);
    }

    /// <summary>
    /// Every flag is recomputed from scratch, so switching type clears flags left from the previous
    /// type. Editor mode covers the two decoration types, obstacles, terrain type, islands and
    /// terrain form.
    /// </summary>
    private void OnChangeProductType()
    {
        IsTreasureCard = (ProductType == ShopContext.ProductType.Treasures);
        IsShieldCard = (ProductType == ShopContext.ProductType.Shields);
        IsEditorModeCard = (ProductType == ShopContext.ProductType.FrontDecorations || ProductType == ShopContext.ProductType.BackDecorations || ProductType == ShopContext.ProductType.Obstacles || ProductType == ShopContext.ProductType.TerrainType ||
                            ProductType == ShopContext.ProductType.Islands || ProductType == ShopContext.ProductType.TerrainForm);
    }

    /// <summary>
    /// Not marked for injection; while it is null the tutorial check is skipped.
    /// </summary>
    public ITutorialController TutorialController { private get; set; }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    public void OnClickBtn()
    {
        // The tutorial can veto the click. When it reports that default logic should not run,
        // nothing else happens.
        if (TutorialController != null && !TutorialController.IsDefaultLogicShopBtnClick(Data))
            return;

        switch (ProductType)
        {
            case ShopContext.ProductType.ArmyBuilding:
            case ShopContext.ProductType.ProductionBuilding:
            case ShopContext.ProductType.StorageBuilding:
            case ShopContext.ProductType.DefenseBuilding:
                // All four building categories share ShopContext.BuyBuilding, which also returns
                // the menu to its root.
                this.GetRootContext().Shop.BuyBuilding(this);
                break;
            case ShopContext.ProductType.Shields:
                this.GetRootContext().Shop.BuyShield(this);
                break;
            case ShopContext.ProductType.Treasures:
                // The cast requires Data to be a TreasureData and throws otherwise.
                this.GetRootContext().Shop.UseTreasure((TreasureData)Data);
                break;
            // Unit cards take no action on click.
            case ShopContext.ProductType.UnitData:
                break;
            case ShopContext.ProductType.FrontDecorations:
                // Each editor-mode case goes back one menu on success and shows the same
                // BlankSector red message on failure.
                if (mmController.SectorUIManager.TryChangeFrontDecoration(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
            case ShopContext.ProductType.BackDecorations:
                if (mmController.SectorUIManager.TryChangeBackDecoration(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
            case ShopContext.ProductType.TerrainType:
                // Needs a selected sector that is a PlanetSector but not an IslandSector. The
                // checks short-circuit, so TryChangeSectorType runs only when they all pass.
                if (mmController.SectorUIManager.GetSelectedSector() != null && mmController.SectorUIManager.GetSelectedSector() is PlanetSector && mmController.SectorUIManager.GetSelectedSector() is IslandSector == false &&
                    mmController.SectorUIManager.TryChangeSectorType(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
            case ShopContext.ProductType.Islands:
                // The reverse of the terrain-type check: the change applies only to a selected
                // IslandSector.
                if (mmController.SectorUIManager.GetSelectedSector() != null && mmController.SectorUIManager.GetSelectedSector() is IslandSector && mmController.SectorUIManager.TryChangeSectorType(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
            case ShopContext.ProductType.Obstacles:
                // Any sector checks are left to TryChangeObstacleType.
                if (mmController.SectorUIManager.TryChangeObstacleType(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
            case ShopContext.ProductType.TerrainForm:
                // Uses the same sector condition as TerrainType but changes the form. An is-check
                // is false for null, so no separate null check is needed.
                if (mmController.SectorUIManager.GetSelectedSector() is PlanetSector && mmController.SectorUIManager.GetSelectedSector() is IslandSector == false &&
                    mmController.SectorUIManager.TryChangeSectorForm(ItemId))
                    mmController.Back();
                else
                    mmController.ShowMessageRed(Localization.Localize("BlankSector"));
                break;
        }
    }
}
