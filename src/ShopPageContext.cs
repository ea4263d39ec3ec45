/*
 * Backs one shop page as a bindable context. The integer ProdyctTypeInt picks which kind of
 * product the page lists, and ReloadTable copies it into ProductType and rebuilds the Items
 * collection. LoadCollection pulls definitions from the injected game-data manager or from the
 * static building tables and turns each one into a ShopItemContext card. For building pages it
 * sorts the cards by a computed SortOrder that groups them by lock state and affordability.
 * LoadCommonData sets each card's lock flag, counts, price and description from the player's town
 * hall level, planet and stored resources. The [Inject] members must be set before any load or
 * select call.
 */
using EZData;
using IoC;
using System;
using System.Collections.Generic;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.settings;

public class ShopPageContext : Context
{
	public ShopPageContext ()
	{
	}
	private readonly Property<int> _privateNewCommonMsgProperty = new Property<int>();
	public Property<int> NewCommonMsgProperty { get { return _privateNewCommonMsgProperty; } }
	public int NewCommonMsg
	{
		get { return NewCommonMsgProperty.GetValue(); }
		set { NewCommonMsgProperty.SetValue(value); }
	}
	/// <summary>
	/// Bindable integer form of the page's product type. It reaches ProductType only when
	/// ReloadTable casts it, so setting it alone does not rebuild the list.
	/// </summary>
	private readonly Property<int> _privateProdyctTypeIntProperty = new Property<int>();
	public Property<int> ProdyctTypeIntProperty { get { return _privateProdyctTypeIntProperty; } }
	public int ProdyctTypeInt
	{
		get { return ProdyctTypeIntProperty.GetValue(); }
		set { ProdyctTypeIntProperty.SetValue(value); }
	}
	/// <summary>
	/// Plain field that LoadCollection reads to pick its branch. It raises no change event, so a
	/// caller either sets it and then calls LoadCollection, or sets ProdyctTypeInt and calls
	/// ReloadTable.
	/// </summary>
	public ShopContext.ProductType ProductType;
	[Inject]
	public ru.albevex.orbix.world.managers.IBattleDeckManager BattleDeckManager {
		protected get;
		set;
	}
	/// <summary>
	/// Injected members have public setters for the IoC container and non-public getters.
	/// LoadCollection, LoadCommonData and SelectPage dereference them, so they must be injected
	/// before those calls.
	/// </summary>
	[Inject]
	public ru.albevex.orbix.world.common.IGameDataManager GameDataManager {
		private get;
		set;
	}
	[Inject]
	public ru.albevex.orbix.world.model.IProfiles Profiles {
		protected get;
		set;
	}
	[Inject]
	public ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager {
		private get;
		set;
	}
	[Inject]
	public ru.albevex.orbix.tutorial.ITutorialController TutorialController {
		private get;
		set;
	}
	[Inject]
	public ru.albevex.orbix.depend.IPlatformDependent PlatformDependent {
		private get;
		set;
	}
	/// <summary>
	/// Read from the singleton on every access rather than cached, so messages go to whichever
	/// instance is current.
	/// </summary>
	private MainMenuController mmController { get { return MainMenuController.Instance; } }
	/// <summary>
	/// The cast must happen before LoadCollection, because LoadCollection reads only the
	/// ProductType field.
	/// </summary>
	public void ReloadTable()
	{
		ProductType = (ShopContext.ProductType)ProdyctTypeInt;
		LoadCollection();
	}
	private readonly Property<string> _privateNameProperty = new Property<string>();
	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}
	/// <summary>
	/// Cards shown on this page. LoadCollection clears and refills it on every call, so cards from
	/// an earlier product type do not remain.
	/// </summary>
	private readonly Collection<ShopItemContext> _privateItems = new Collection<ShopItemContext>(false);
	public Collection<ShopItemContext> Items { get { return _privateItems; } }
	/// <summary>
	/// Counts every card whose IsLock is false, whatever its product type, and returns 0 for an
	/// empty page. The count reflects the last LoadCollection, not the live profile.
	/// </summary>
	public int GetCountUnlockBuildings()
	{
		int count = 0;		
		foreach (ShopItemContext _item in Items.Items) {
			if (!_item.IsLock) {
				count++;
			}
		}
		return count;
	}
	private readonly Property<bool> _privateIsSelectProperty = new Property<bool>();
	public Property<bool> IsSelectProperty { get { return _privateIsSelectProperty; } }
	public bool IsSelect
	{
		get { return IsSelectProperty.GetValue(); }
		set { IsSelectProperty.SetValue(value); }
	}
	/// <summary>
	/// While the tutorial is active it shows a red localized message and changes nothing. Otherwise
	/// it forwards to the root Shop context only when the game manager's current state casts to 0,
	/// and does nothing in any other state.
	/// </summary>
	public void SelectPage()
	{
		if (this.TutorialController.IsActive) {
			mmController.ShowMessageRed(Localization.Get("NoInTutorial", true));
			return;
		}

		if ((int)(this.GetRootModel().GameManager.GetCurrentState()) == 0) {
			this.GetRootContext().Shop.SelectPage(this);
		}
		return;
	}
	/// <summary>
	/// Edit-mode counterpart of SelectPage: it has the same state check but no tutorial check, and
	/// it forwards to EditModeShop instead of Shop.
	/// </summary>
	public void EditModeSelectPage()
	{
		if ((int)(this.GetRootModel().GameManager.GetCurrentState()) == 0) {
			this.GetRootContext().EditModeShop.SelectPage(this);
		}
	}
    /// <summary>
    /// Clears Items first, then fills it according to ProductType. A ProductType with no matching
    /// case leaves the page empty. Only the three building branches sort their cards; the other
    /// branches add cards in the order their source returns them.
    /// </summary>
    public void LoadCollection()
    {
        List<ShopItemContext> lstSort = new List<ShopItemContext>();
        Items.Clear();

        switch (ProductType)
        {
            // The defense page mixes several building categories (see GetMilitaryLevel), and each
            // type is resolved to its first BuildingData. Army buildings appear in edit mode or
            // when IsSold is 1 and are carded as ArmyBuilding. Decor buildings appear only in edit
            // mode, and any other data always appears.
            case ShopContext.ProductType.DefenseBuilding:
                {
                    lstSort.Clear();
                    List<BuildingType> lstType = GetMilitaryLevel();
                    foreach (BuildingType tItem in lstType)
                    {
                        BuildingData data = this.GameDataManager.GetFirstBuildingOfType(tItem.BuildingTypeId);
                        if (data is ArmyBuildingData)
                        {
                            if (Settings.IS_EDIT_MODE || (data as ArmyBuildingData).IsSold == 1)
                            {
                                // Passing ArmyBuilding instead of DefenseBuilding means
                                // LoadCommonData never treats this card as an island, because its
                                // island check requires type DefenseBuilding.
                                lstSort.Add(LoadCommonData(data, ShopContext.ProductType.ArmyBuilding));
                            }
                        }
                        else if (data is DecorBuildingData)
                        {
                            if (Settings.IS_EDIT_MODE)
                            {
                                lstSort.Add(LoadCommonData(data, ProductType));
                            }
                        }
                        else
                        {
                            lstSort.Add(LoadCommonData(data, ProductType));
                        }
                    }

                    // Ascending SortOrder puts affordable unlocked cards first, then unaffordable
                    // ones, then locked ones (see LoadCommonData). List.Sort is not stable, so
                    // cards with equal SortOrder may swap places between reloads.
                    lstSort.Sort(delegate(ShopItemContext x1, ShopItemContext x2)
                    {
                        return x1.SortOrder.CompareTo(x2.SortOrder);
                    });

                    foreach (ShopItemContext shopCard in lstSort)
                    {
                        // The card's TutorialController is set from the page before the card
                        // enters Items. Cards from the non-building branches never receive it
                        // here.
                        shopCard.TutorialController = this.TutorialController;
                        Items.Add(shopCard);
                    }
                    break;
                }
            // Production page: every type in the Production category is carded, with no sold or
            // edit-mode filter.
            case ShopContext.ProductType.ProductionBuilding:
                {
                    lstSort.Clear();
                    List<BuildingType> lstType = GetProductionLevel();
                    foreach (BuildingType tItem in lstType)
                    {
                        BuildingData data = this.GameDataManager.GetFirstBuildingOfType(tItem.BuildingTypeId);
                        lstSort.Add(LoadCommonData(data, ProductType));
                    }

                    lstSort.Sort(delegate(ShopItemContext x1, ShopItemContext x2)
                    {
                        return x1.SortOrder.CompareTo(x2.SortOrder);
                    });

                    foreach (ShopItemContext shopCard in lstSort)
                    {
                        shopCard.TutorialController = this.TutorialController;
                        Items.Add(shopCard);
                    }
                    break;
                }
            case ShopContext.ProductType.StorageBuilding:
                {
                    lstSort.Clear();
                    List<BuildingType> lstType = GetStorageLevel();
                    foreach (BuildingType tItem in lstType)
                    {

                        // The town hall belongs to the Storage category, but it is never offered
                        // as a shop card.
                        if (tItem == BuildingType.TownHall) continue;
                        BuildingData data = this.GameDataManager.GetFirstBuildingOfType(tItem.BuildingTypeId);
                        lstSort.Add(LoadCommonData(data, ProductType));
                    }

                    lstSort.Sort(delegate(ShopItemContext x1, ShopItemContext x2)
                    {
                        return x1.SortOrder.CompareTo(x2.SortOrder);
                    });

                    foreach (ShopItemContext shopCard in lstSort)
                    {
                        shopCard.TutorialController = this.TutorialController;
                        Items.Add(shopCard);
                    }
                    break;
                }
            // Shields keep the manager's order. Only shields with a non-negative SortOrderID are
            // shown, so a negative value hides a shield.
            case ShopContext.ProductType.Shields:
                {
                    List<ShieldData> lstShield = GetShield();

                    foreach (ShieldData _sItem in lstShield)
                    {
                        if (_sItem.SortOrderID >= 0)
                        {
                            Items.Add(LoadCommonData(_sItem, ProductType));
                        }
                    }
                    break;
                }
            // A treasure whose GemsQuantity is 0 is left out; any other value, negative included,
            // is shown.
            case ShopContext.ProductType.Treasures:
                {
                    List<TreasureData> lstTreasure = GetTreasures();

                    foreach (TreasureData _tItem in lstTreasure)
                    {
                        if (_tItem.GemsQuantity != 0)
                        {
                            Items.Add(LoadCommonData(_tItem, ProductType));
                        }
                    }
                    break;
                }
            // Decoration cards are built directly, not through LoadCommonData, so they carry no
            // price or lock state and are flagged as editor-mode cards. A null front-decoration
            // list leaves the page empty.
            case ShopContext.ProductType.FrontDecorations:
                {
					List<FrontDecorationData> listDecorations = GetFrontDecorations();
					if (listDecorations != null) {
						foreach (FrontDecorationData _fdItem in listDecorations) {
							ShopItemContext data = new ShopItemContext ();
							data.ProductType = this.ProductType;
							data.ItemId = _fdItem.id;
							data.Name = _fdItem.PrefabName;
							data.Icon = _fdItem.Icon;
							data.Data = _fdItem;
							data.IsEditorModeCard = true;
							Items.Add (data);
						}
					}
                    break;
                }
            // Same card shape as front decorations, built from the back-decoration list.
            case ShopContext.ProductType.BackDecorations:
                {
                    List<BackDecorationData> lstDecorations = GetBackDecorations();

                    foreach (BackDecorationData _fdItem in lstDecorations)
                    {
                        ShopItemContext data = new ShopItemContext();
                        data.ProductType = this.ProductType;
                        data.ItemId = _fdItem.id;
                        data.Name = _fdItem.PrefabName;
                        data.Icon = _fdItem.Icon;
                        data.Data = _fdItem;
                        data.IsEditorModeCard = true;
                        Items.Add(data);
                    }
                    break;
                }
            // The leading blank card uses ItemId 0, the icon "none" and the localized BlankSector
            // text. The obstacle cards after it take their ItemId from ObstacleID.
            case ShopContext.ProductType.Obstacles:
                {
                    ShopItemContext no_obstacle = new ShopItemContext();
                    no_obstacle.Icon = "none";
                    no_obstacle.ProductType = this.ProductType;
                    no_obstacle.ItemId = 0;
                    no_obstacle.Name = Localization.Localize("BlankSector");
                    Items.Add(no_obstacle);

                    List<ObstacleData> lstObstacles = GetObstacles();

                    foreach (ObstacleData _fdItem in lstObstacles)
                    {
                        ShopItemContext data = new ShopItemContext();
                        data.ProductType = this.ProductType;
                        data.ItemId = _fdItem.ObstacleID;
                        data.Name = _fdItem.Type;
                        data.Icon = _fdItem.SpriteName;
                        data.IsEditorModeCard = true;
                        Items.Add(data);
                    }
                    break;
                }
            case ShopContext.ProductType.TerrainType:
                {
					// One card per TerrainType value whose integer is at least 2; lower values are
					// never offered. The icon is "sector_" plus the lower-cased enum name, so a
					// value named Foo gets sector_foo.
					Assets.World.Terrain.TerrainType[] values = (Assets.World.Terrain.TerrainType[])Enum.GetValues (typeof(Assets.World.Terrain.TerrainType));
					foreach (Assets.World.Terrain.TerrainType terrain in values) {
						if ((int)terrain >= 2) {
							ShopItemContext data = new ShopItemContext ();
							data.ProductType = this.ProductType;
							data.ItemId = (int)terrain;
							data.Name = terrain.ToString ();
							data.Icon = "sector_" + data.Name.ToLower ();
							data.IsEditorModeCard = true;
							Items.Add (data);
						}
					}
                    break;
                }
			case ShopContext.ProductType.Islands:
				{
					// Every IslandsType value becomes a card, using its enum name as both Name and
					// Icon and its integer as ItemId.
					Assets.World.Terrain.IslandsType[] values = (Assets.World.Terrain.IslandsType[])Enum.GetValues (typeof(Assets.World.Terrain.IslandsType));
					foreach (Assets.World.Terrain.IslandsType island in values) {
						ShopItemContext data = new ShopItemContext ();
						data.ProductType = this.ProductType;
						data.ItemId = (int)island;
						data.Name = island.ToString ();
						data.Icon = island.ToString ();
						data.IsEditorModeCard = true;
						Items.Add (data);
					}
					break;
				}
            case ShopContext.ProductType.TerrainForm:
                {
 					// Three fixed terrain-form cards are added in this order with ItemIds 0, 4 and
 					// 3. Only the third card has an icon that differs from its name.
 					ShopItemContext data1 = new ShopItemContext ();
					data1.ProductType = this.ProductType;
					data1.ItemId = 0;
					data1.Name = "sector_grass";
					data1.Icon = "sector_grass";
					data1.IsEditorModeCard = true;
					Items.Add (data1);

					ShopItemContext data2 = new ShopItemContext ();
					data2.ProductType = this.ProductType;
					data2.ItemId = 4;
					data2.Name = "pool_water";
					data2.Icon = "pool_water";
					data2.IsEditorModeCard = true;
					Items.Add (data2);

					ShopItemContext data3 = new ShopItemContext ();
					data3.ProductType = this.ProductType;
					data3.ItemId = 3;
					data3.Name = "mountain";
					data3.Icon = "mountain_green";
					data3.IsEditorModeCard = true;
					Items.Add (data3);
                    break;
                }
        }
    }
    private bool IsLock(int requiredTHLevel)
    {
        bool isLock = requiredTHLevel == -1 || requiredTHLevel > UserProfileManager.Townhall.GetLevel();
        return isLock;
    }
    /// <summary>
    /// Builds one priced card from a product definition. Treasures and Shields take the else
    /// branch; every other type is handled as a building, so data must be a BuildingData there.
    /// BuildTime is read only when data is also a BattleEntity; otherwise the build time shows as
    /// 0m.
    /// </summary>
    private ShopItemContext LoadCommonData(ProductData data, ShopContext.ProductType type)
    {
        BattleEntity entity = data as BattleEntity;

        ShopItemContext card = new ShopItemContext();
        ResourceMap price;
        card.IsEditorModeCard = false;
        card.ProductType = type;
        card.Name = data.NameKey;
        card.Icon = data.Icon;
        card.TypeID = data.TypeID;
        // Island handling applies only to a DefenseBuilding card whose TypeID is 3. It is
        // cancelled below when the building's class is ArmoryBuilding.
        bool isIsland = type == ShopContext.ProductType.DefenseBuilding && card.TypeID == 3;
        card.Data = data;
        if (type != ShopContext.ProductType.Treasures && type != ShopContext.ProductType.Shields)
        {
            BuildingData buildingData = data as BuildingData;
            BuildingType buildingType = BuildingType.buildings[buildingData.GetUniqueId()];
            if (buildingType.BuildingClass == typeof(ru.albevex.orbix.world.model.buildings.ArmoryBuilding))
            {
                isIsland = false;
            }
            // Islands are counted across the whole planet; other buildings are counted per
            // BuildingType. The required town hall level is looked up for the next building (count
            // + 1), so with 2 built the lookup is for a third.
            int count = isIsland ? Profiles.UserPlanet.GetIslandsCount() : Profiles.UserPlanet.GetBuildingsCount(buildingType);
            int requiredTHLevel = GameDataManager.GetTHLevelForBuilding(buildingData.GetUniqueId(), count + 1, UserProfileManager.Townhall.GetLevel());
            // A result of -1 means no further building is allowed at any level. Otherwise the card
            // is locked while the required level exceeds the current one; for example, required 6
            // with a level-4 town hall locks the card.
            card.IsLock = requiredTHLevel == -1 || requiredTHLevel > UserProfileManager.Townhall.GetLevel();

            card.ArmoryLevel = 0;

            card.Description = buildingData.DescriptionKey;
            // Sort order, current count, max count and build time are set only for unlocked cards;
            // locked cards keep their defaults for the counts.
            if (!card.IsLock)
            {
                card.SortOrder = buildingData.SortOrderID;
                card.CurrentCount = count;
                card.MaxCount = GameDataManager.GetBuildingsCountForTHLevel(buildingData.GetUniqueId(), UserProfileManager.Townhall.GetLevel());
                card.BuildingTimeStr = entity != null ? AlbevexHelper.GetTime(entity.BuildTime, true) : "0m";
            }
            if (card.IsLock)
            {
                // Locked cards sort behind unlocked ones. Required level 5 with SortOrderID 7
                // gives 10000 + 500 + 7 = 10507, so lower required levels come first. A -1 result
                // gives 20000 + SortOrderID, which places max-reached cards last. These ranges
                // stay separate while SortOrderID is below 100.
                if (requiredTHLevel != -1)
                {
                    card.SortOrder = 10000 + requiredTHLevel * 100 + buildingData.SortOrderID;
                }
                else
                {
                    card.SortOrder = 20000 + buildingData.SortOrderID;
                    card.LockMessage = string.Format(Localization.Localize("BuildingMaxNumberReachedMessage"));
                }
                card.TownHallLevel = requiredTHLevel;
            }
            // The island cost is looked up for CurrentCount + 1, and the card is flagged as an
            // island card. Other buildings use GetBuildingCost for their data.
            if (isIsland)
            {
                price = GameDataManager.GetIslandCost(card.CurrentCount + 1);
                card.IsIslandCard = true;
            }
            else
            {
                price = GameDataManager.GetBuildingCost(buildingData);
            }
            // If the price exceeds the stored amount of at least one resource, the card moves back
            // by 100 (SortOrderID 7 becomes 107), so affordable cards sort first. Only unlocked
            // cards get price rows.
            if (!card.IsLock)
            {
                card.SortOrder += price.IsOneResourceBiggerThan(UserProfileManager.GetStored()) ? 100 : 0;
				SetPrice(card.PriceCol, price);
            }
        }
        else
        {
            // GemPrize is the gem quantity as text. If the billing call throws for any reason, the
            // price falls back to PriceInDollars followed by " USD".
            if (type == ShopContext.ProductType.Treasures)
            {
                card.GemPrize = (data as TreasureData).GemsQuantity.ToString();
                try
                {
                    card.PriceUSD = PlatformDependent.Billing.GetLocalizedPriceString((data as TreasureData).GoogleID);
                }
                catch (Exception)
                {
                    card.PriceUSD = (data as TreasureData).PriceInDollars + " USD";
                }
            }
            else
            {
                // Shield cards show their gem price, description and cooldown. The lock comes from
                // the planet's shield controller by TypeID, and a missing controller locks the
                // card.
                card.GemPrize = (data as ShieldData).PriceInGems.ToString();
                card.Description = data.DescriptionKey;
                card.CooldownTime = (data as ShieldData).CooldownPeriodD;
                var shieldController = Profiles.UserPlanet.ShieldController;
                if (shieldController != null)
                {
                    card.IsLock = shieldController.IsLockShopCart((data as ShieldData).TypeID);
                }
                else
                {
                    card.IsLock = true; // Щит не распознан, тогда наврное что-то случилось и лучше его временно заблочить, а то изза нашей ошибки докупят а сервок упадет от запроса с такой катрточкой.
                }
            }
        }
        return card;
    }
	/// <summary>
	/// Rebuilds the card's price rows. It clears the collection, then adds one PriceContext per
	/// resource in the map with the amount, a single-resource icon key and a color from
	/// GetPriceColor, which compares the amount with the player's stored resources. An empty map
	/// leaves no rows.
	/// </summary>
	private void SetPrice (Collection<PriceContext> priceCol, ResourceMap price)
	{
		priceCol.Clear();
		foreach (ResourceType res in price.Keys) {
			priceCol.Add (new PriceContext () {
				ColorPrice = AlbevexHelper.GetPriceColor(price[res],res,UserProfileManager.GetStored()),
				Icon = IconKeyMap.Format ("Icon_Single_{0}", res),
				Value = price[res]
			});
		} 
	}

    /// <summary>
    /// These return the shared lists held in BuildingType.BuildingsByCategory, not copies; the
    /// callers here only iterate them.
    /// </summary>
    private List<BuildingType> GetProductionLevel()
    {
        return BuildingType.BuildingsByCategory[DetailBuildingCategory.Production];
    }
    private List<BuildingType> GetStorageLevel()
    {
        return BuildingType.BuildingsByCategory[DetailBuildingCategory.Storage];
    }
    /// <summary>
    /// Builds a new list from eight categories in this fixed order. The order matters only until
    /// the defense branch sorts the cards by SortOrder.
    /// </summary>
    private List<BuildingType> GetMilitaryLevel()
    {
        List<BuildingType> lstType = new List<BuildingType>();
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Island]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Clan]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Defense]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Barracks]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Armory]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.Alchemist]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.UnitHub]);
        lstType.AddRange(BuildingType.BuildingsByCategory[DetailBuildingCategory.DecorBuildings]);
        return lstType;
    }

    /// <summary>
    /// Thin wrappers over the game-data manager. LoadCollection tolerates a null result from
    /// GetFrontDecorations.
    /// </summary>
    private List<TreasureData> GetTreasures()
    {
        return this.GameDataManager.GetTreasures();
    }
    private List<ShieldData> GetShield()
    {
        return this.GameDataManager.GetShields();
    }
    private List<FrontDecorationData> GetFrontDecorations()
    {
        return this.GameDataManager.GetFrontDecorations();
    }
    private List<BackDecorationData> GetBackDecorations()
    {
        return this.GameDataManager.GetBackDecorations();
    }
    private List<ObstacleData> GetObstacles()
    {
        return this.GameDataManager.GetObstacles();
    }
}
