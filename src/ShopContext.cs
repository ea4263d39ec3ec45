/*
 * Holds the shop's category pages and their new-item counters. The first Init builds the
 * production, storage, defense and treasure pages, and later calls only reload them. Init then
 * shows the tutorial's page when the tutorial is active, otherwise the page left open last time,
 * otherwise production. Selecting a page clears its counter. InitNotifications seeds the counters
 * and subscribes to town hall level changes, UpdateNotifications adds to them on each level-up,
 * and both UpdateNotifications and RemoveNotifications push the values to the notifications
 * manager.
 */
using System.Collections.Generic;
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using SoundManager = ru.albevex.orbix.settings.SoundManager;

// ReSharper disable once CheckNamespace
public class ShopContext : Context
{
    /// <summary>
    /// Categories of shop products. Pages store the category as an int in ProdyctTypeInt, and
    /// ShopItemContext uses it to set card flags and to route clicks.
    /// </summary>
    public enum ProductType
    {
        ArmyBuilding,
        ProductionBuilding,
        StorageBuilding,
        DefenseBuilding,
        UnitData,
        Treasures,
        Shields,
        FrontDecorations,
        BackDecorations,
        Obstacles,
        TerrainType,
        Islands,
        TerrainForm
    }

    /// <summary>
    /// Dependencies arrive by property injection, so Init and the notification methods need the
    /// container to have set them first.
    /// </summary>
    [Inject]
    public INdataContextFactory NdataContextFactory { protected get; set; }

    [Inject]
    public IProfiles Profiles { protected get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public ISectorUIManager SectorUiManager { protected get; set; }

    [Inject]
    public IGameDataManager GameDataManager { protected get; set; }

    [Inject]
    public IGameManager GameManager { protected get; set; }

    [Inject]
    public IIngameNotificationsManager IngameNotificationsManager { private get; set; }

    [Inject]
    public ISoundManager SoundManager { private get; set; }

    [Inject]
    public ITutorialController TutorialController { private get; set; }

    /// <summary>
    /// Read from the MainMenuController singleton on every access instead of being injected.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// Makes Init build the pages only once; later Init calls just reload their tables.
    /// </summary>
    protected bool isLoaded;
    /// <summary>
    /// Set after InitNotifications has seeded the counters and subscribed to the town hall event,
    /// so a second call does not subscribe again.
    /// </summary>
    public bool IsInitedNotifications { get; private set; }

    private readonly Collection<ShopPageContext> _privatePages = new Collection<ShopPageContext>(false);
    /// <summary>
    /// The counters and the default selection refer to these three pages directly, while the
    /// treasure page is reachable only through Pages.
    /// </summary>
    protected ShopPageContext productionPage;
    protected ShopPageContext storagePage;
    protected ShopPageContext defencesPage;

    public Collection<ShopPageContext> Pages
    {
        get { return _privatePages; }
    }

    /// <summary>
    /// Starts as null. Init treats null as no page chosen yet and falls back to the production
    /// page.
    /// </summary>
    public readonly VariableContext<ShopPageContext> CurrenrPageEzVariableContext = new VariableContext<ShopPageContext>((ShopPageContext) null);

    public ShopPageContext CurrenrPage
    {
        get { return CurrenrPageEzVariableContext.Value; }
        set { CurrenrPageEzVariableContext.Value = (ShopPageContext) value; }
    }

    /// <summary>
    /// Total new-item count across the building pages; RemoveNotifications clamps it at zero.
    /// </summary>
    private readonly Property<int> _privateNewCommonMsgProperty = new Property<int>();

    public Property<int> NewCommonMsgProperty
    {
        get { return _privateNewCommonMsgProperty; }
    }

    public int NewCommonMsg
    {
        get { return NewCommonMsgProperty.GetValue(); }
        set { NewCommonMsgProperty.SetValue(value); }
    }

    //Public
    public virtual void Init()
    {
        if (!isLoaded)
        {
            // Each page is built by the factory, added to Pages and then filled. The add order
            // (production, storage, defense, treasure) fixes the indices that SelectPageId uses.
            productionPage = NdataContextFactory.Build<ShopPageContext>(() => new ShopPageContext {Name = "ShopCategoryProduction", ProdyctTypeInt = (int) ProductType.ProductionBuilding});
            Pages.Add(productionPage);
            productionPage.ReloadTable();

            storagePage = NdataContextFactory.Build<ShopPageContext>(() => new ShopPageContext {Name = "ShopCategoryStorage", ProdyctTypeInt = (int) ProductType.StorageBuilding});
            Pages.Add(storagePage);
            storagePage.ReloadTable();

            defencesPage = NdataContextFactory.Build<ShopPageContext>(() => new ShopPageContext {Name = "ShopCategoryDefense", ProdyctTypeInt = (int) ProductType.DefenseBuilding});
            Pages.Add(defencesPage);
            defencesPage.ReloadTable();

            ShopPageContext treasuresPage = NdataContextFactory.Build<ShopPageContext>(() => new ShopPageContext {Name = "ShopCategoryTreasure", ProdyctTypeInt = (int) ProductType.Treasures});
            Pages.Add(treasuresPage);
            treasuresPage.ReloadTable();

            isLoaded = true;
        }
        else
        {
            // On later opens the existing pages refresh their tables instead of being rebuilt.
            ReloadTable();
        }

        // If no page matches the tutorial's requested type, the defense page is used.
        ShopPageContext nextPage = defencesPage;
        if (TutorialController.IsActive)
        {
            int c = Pages.Count;
            for (int i = 0; i < c; ++i)
            {
                ShopPageContext page = Pages.GetItem(i);
                if (page.ProdyctTypeInt == (int) TutorialController.GetShopPageType())
                {
                    nextPage = page;
                    break;
                }
            }
        }
        // The tutorial hears about the opening only when a page is already current, which is not
        // the case on the very first Init.
        if (CurrenrPage != null && TutorialController.IsActive) TutorialController.OnOpenShop(nextPage);

        if (TutorialController.IsActive) SelectPage(nextPage);
        else if (CurrenrPage != null) SelectPage(CurrenrPage);
        else SelectPage(productionPage);
    }

    /// <summary>
    /// Calls Init first so the three building pages exist and have items before they are counted.
    /// </summary>
    public void InitNotifications()
    {
        if (!IsInitedNotifications)
        {
            Init();
            TownhallBuilding townhall = UserProfileManager.Townhall;
            // From here on, level-ups add to the counters through UpdateNotifications.
            townhall.OnTownHallLevelChanged += UpdateNotifications;

            // With saving on, the counted open slots go to the notifications manager and its
            // returned values become the counters. Otherwise each page's GetCountUnlockBuildings
            // value is used directly, and the total is their sum.
            if (Settings.IS_SAVE_UNLOCK_NEW_BUILDINGS)
            {
                int prodCount = FindCountUnlocked(productionPage);
                int storCount = FindCountUnlocked(storagePage);
                int defCount = FindCountUnlocked(defencesPage);
                int allCount = prodCount + storCount + defCount;

                productionPage.NewCommonMsg = IngameNotificationsManager.GetProductionNewNotifications(prodCount);
                storagePage.NewCommonMsg = IngameNotificationsManager.GetStorageNewNotifications(storCount);
                defencesPage.NewCommonMsg = IngameNotificationsManager.GetDefenseNewNotifications(defCount);
                NewCommonMsg = IngameNotificationsManager.GetAllNewNotifications(allCount);
            }
            else
            {
                productionPage.NewCommonMsg = productionPage.GetCountUnlockBuildings();
                storagePage.NewCommonMsg = storagePage.GetCountUnlockBuildings();
                defencesPage.NewCommonMsg = defencesPage.GetCountUnlockBuildings();
                NewCommonMsg = productionPage.NewCommonMsg + storagePage.NewCommonMsg + defencesPage.NewCommonMsg;
            }

            IsInitedNotifications = true;
        }
    }

    /// <summary>
    /// Sums the open build slots of unlocked, non-island items. For example, an unlocked card with
    /// MaxCount 3 and CurrentCount 1 adds 2, while a locked card adds nothing.
    /// </summary>
    private int FindCountUnlocked(ShopPageContext page)
    {
        int count = 0;
        for (int i = 0; i < page.Items.Count; i++)
        {
            ShopItemContext item = page.Items.GetItem(i);
            if (item.IsLock == false && item.IsIslandCard == false)
            {
                count += item.MaxCount - item.CurrentCount;
            }
        }
        return count;
    }

    /// <summary>
    /// For each building that GameDataManager reports as unlocked at the current town hall level,
    /// adds its count to every page whose check it passes, and to the total unless it is an island.
    /// Counters are only increased, so calling this again for the same level adds the counts again.
    /// </summary>
    public virtual void UpdateNotifications()
    {
        List<KeyValuePair<BuildingData, int>> unlocked = GameDataManager.GetUnlockBuildings(UserProfileManager.Townhall.GetLevel());
        foreach (KeyValuePair<BuildingData, int> keyValuePair in unlocked)
        {
            BuildingType buildingType = BuildingType.buildings[keyValuePair.Key.GetUniqueId()];

            if (buildingType.IsProduction())
            {
                productionPage.NewCommonMsg += keyValuePair.Value;
            }
            if (buildingType.IsStorage())
            {
                storagePage.NewCommonMsg += keyValuePair.Value;
            }
            if (buildingType.IsArmyCamp() || buildingType.IsDefense())
            {
                defencesPage.NewCommonMsg += keyValuePair.Value;
            }

            if (buildingType.IsIsland() == false)
            {
                NewCommonMsg += keyValuePair.Value;
            }
        }
        
        SyncNotifications();
    }

    /// <summary>
    /// Copies the three page counters and the total into the notifications manager so it holds the
    /// same values as the pages.
    /// </summary>
    protected virtual void SyncNotifications()
    {
        IngameNotificationsManager.SetProductionNewNotifications(productionPage.NewCommonMsg);
        IngameNotificationsManager.SetStorageNewNotifications(storagePage.NewCommonMsg);
        IngameNotificationsManager.SetDefenseNewNotifications(defencesPage.NewCommonMsg);
        IngameNotificationsManager.SetAllNewNotifications(NewCommonMsg);
    }

    /// <summary>
    /// For example, a total of 5 and a page count of 2 leaves 3, while a page count of 7 clamps to
    /// 0. The page's own counter then becomes 0.
    /// </summary>
    protected virtual void RemoveNotifications(ShopPageContext page)
    {
        NewCommonMsg -= page.NewCommonMsg;
        if (NewCommonMsg < 0)
        {
            NewCommonMsg = 0;
        }

        page.NewCommonMsg = 0;
        SyncNotifications();
    }

    /// <summary>
    /// Refreshes every page in Pages, the treasure page included.
    /// </summary>
    protected void ReloadTable()
    {
        foreach (ShopPageContext page in Pages.Items)
        {
            page.ReloadTable();
        }
    }

    /// <summary>
    /// Selects by index in Pages and calls the page's own SelectPage. It does not clear the other
    /// pages' IsSelect flags or the page's notifications, unlike SelectPage below.
    /// </summary>
    public void SelectPageId(int pageId)
    {
        Pages.SelectItem(pageId);
        CurrenrPage = Pages.SelectedItem;
        CurrenrPage.SelectPage();
    }

    /// <summary>
    /// Clears IsSelect on all pages so only the chosen one stays marked, then clears its new-item
    /// counter, which also lowers the total.
    /// </summary>
    public void SelectPage(ShopPageContext page)
    {
        int countPages = Pages.ItemsCount;
        for (int i = 0; i < countPages; i++)
        {
            Pages.GetItem(i).IsSelect = false;
        }

        page.IsSelect = true;
        RemoveNotifications(page);
        CurrenrPage = page;
    }

    public void UseTreasure(TreasureData data)
    {
        // TypeID is narrowed to a byte for the profile manager.
        UserProfileManager.UseTreasure((byte) data.TypeID, data.GemsQuantity);
        mmController.BackToRoot();
    }

    public void BuyBuilding(ShopItemContext card)
    {
        SectorUiManager.TryBuildItem(card);
        mmController.BackToRoot();
    }

    /// <summary>
    /// An unlocked shield is built through the sector UI and the menu stays open. A locked one
    /// instead shows its remaining cooldown from the planet's shield controller, and nothing
    /// happens when there is no controller.
    /// </summary>
    public void BuyShield(ShopItemContext card)
    {
        if (!card.IsLock)
        {
            SectorUiManager.TryBuildItem(card);
        }
        else
        {
            IShieldController shieldController = Profiles.UserPlanet.ShieldController;
            if (shieldController != null)
            {
                ICooldownItem cooldownItem = shieldController.GetCooldownShopItem(card.TypeID);
                string message = string.Format(Localization.Get("ShildCooldownMsg"), AlbevexHelper.GetTime((int) cooldownItem.GetTimeLeft()));
                mmController.ShowMessageWhite(message);
            }
        }
    }
}
