/*
 * Backs a battle-deck editing window with bindable EZData state: deck slot contexts, a bench of
 * unit and spell cards, a row of island and defence weapon cards, the current selection, and a
 * count of cards that can be upgraded. Init asks BattleDeckManager to set up its deck, then
 * UpdateItems recounts the notification and rebuilds the deck slots, the bench and the weapon row
 * from BattleDeckManager and GameDataManager data. The slot and card lists reuse their existing
 * contexts by index, so bound views keep their objects across rebuilds. Selecting a card,
 * StarUseMode, AddCardToDeck and StopUseMode form the path for placing a card into a slot, and
 * AddCardToDeck ends by rebuilding the lists. Resource changes from the profile manager trigger a
 * recount, and frame-count guards keep the recount and the upgrade animation from running twice in
 * one frame.
 */
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using src.Windows.BattleDeckSettings;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The injected managers are read by every rebuild, so injection must finish before Init or any
/// Update method is called; OnInject subscribes to resource changes once injection is done.
/// </summary>
public class WindowBattleCardsContext : Context, IoC.IInitialize
{
    [IoC.Inject]
    public IGameDataManager GameDataManager { private get; set; }

    /// <summary>
    /// Injects dependencies into each slot, bench and moving-card context created here, always
    /// before Init is called on it. Temporary contexts built by GetCardItemsList and
    /// GetWeaponCardItemsList are not injected, because they only carry data and Type for sorting
    /// and checks.
    /// </summary>
    [IoC.Inject]
    public IoC.IContainer Container { protected get; set; }

    [IoC.Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [IoC.Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }

    [IoC.Inject]
    public ISoundManager SoundManager { private get; set; }

    [IoC.Inject]
    public IShipsManager ShipsManager { private get; set; }

    /// <summary>
    /// UnselectAll clears this to null, and no code in this class sets a non-null value, so any
    /// transform held here comes from callers.
    /// </summary>
    private readonly Property<Transform> _privateCardFromPosTransformProperty = new Property<Transform>();
    public Property<Transform> CardFromPosTransformProperty { get { return _privateCardFromPosTransformProperty; } }
    public Transform CardFromPosTransform
    {
        get
        {
            return CardFromPosTransformProperty.GetValue();
        }

        set
        {
            CardFromPosTransformProperty.SetValue(value);
        }
    }

    /// <summary>
    /// SelectItem sets this to false when the chosen card is found in UnitItems and to true when it
    /// is found in WeaponItems. It is left unchanged when the card is in neither list.
    /// </summary>
    private readonly Property<bool> _privateIsDeckCardSelectedProperty = new Property<bool>();
    public Property<bool> IsDeckCardSelectedProperty { get { return _privateIsDeckCardSelectedProperty; } }
    public bool IsDeckCardSelected
    {
        get
        {
            return IsDeckCardSelectedProperty.GetValue();
        }

        set
        {
            IsDeckCardSelectedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Stays null until InitShips copies the root context's board into it after initialising that
    /// board.
    /// </summary>
    public readonly VariableContext<ShipsBoardContext> ShipsBoardEzVariableContext = new VariableContext<ShipsBoardContext>(null);
	public ShipsBoardContext ShipsBoard
    {
        get
        {
            return ShipsBoardEzVariableContext.Value;
        }

        set
        {
            ShipsBoardEzVariableContext.Value = value;
        }
    }

    /// <summary>
    /// Created once by Init and then reused. StarUseMode re-initialises it with the chosen card's
    /// data, so Init must have run before StarUseMode.
    /// </summary>
    public readonly VariableContext<BattleCardItemContext> MovingItemEzVariableContext = new VariableContext<BattleCardItemContext>(null);
    public BattleCardItemContext MovingItem
	{
		get
		{
			return MovingItemEzVariableContext.Value;
		}
		
		set
		{
			MovingItemEzVariableContext.Value = value;
		}
	}

    /// <summary>
    /// Holds one context per deck slot, and index i here matches slot i in BattleDeckManager;
    /// AddCardToDeck depends on this when it passes the index as the slot. UpdateDeckItems grows
    /// this list but never removes from it.
    /// </summary>
    private readonly Collection<BattleDeckItemContext> _privateDeckItems = new Collection<BattleDeckItemContext>(false); 
    public Collection<BattleDeckItemContext> DeckItems { get { return _privateDeckItems; } }
    /// <summary>
    /// Despite its name, this bench list holds both unit and spell cards after UpdateCardItems,
    /// ordered by SortId.
    /// </summary>
    private readonly Collection<BattleCardItemContext> _privateUnitItems = new Collection<BattleCardItemContext>(false);
    public Collection<BattleCardItemContext> UnitItems { get { return _privateUnitItems; } }
    /// <summary>
    /// Filled only by UpdateCardSpellItems; UnselectAll clears the selection in it.
    /// </summary>
    private readonly Collection<BattleCardItemContext> _privateSpellItems = new Collection<BattleCardItemContext>(false);
    public Collection<BattleCardItemContext> SpellItems { get { return _privateSpellItems; } }
    /// <summary>
    /// Holds the island card first, then the defence weapons that are not in the deck; all of them
    /// are shown dark.
    /// </summary>
    private readonly Collection<BattleCardItemContext> _privateWeaponItems = new Collection<BattleCardItemContext>(false);
    public Collection<BattleCardItemContext> WeaponItems { get { return _privateWeaponItems; } }
    
    /// <summary>
    /// SelectItem sets this and StopUseMode clears it. AddCardToDeck reads its id and Type, so it
    /// must be non-null whenever SelectedDeckItem matches a slot.
    /// </summary>
    public readonly VariableContext<BattleCardItemContext> SelectedItemEzVariableContext = new VariableContext<BattleCardItemContext>(null);
    public BattleCardItemContext SelectedItem
	{
		get
		{
			return SelectedItemEzVariableContext.Value;
		}
		
		set
		{
			SelectedItemEzVariableContext.Value = value;
		}
	}

    /// <summary>
    /// AddCardToDeck compares this to DeckItems by reference. If it matches no slot, nothing is
    /// added, but the lists are still rebuilt.
    /// </summary>
    public readonly VariableContext<BattleDeckItemContext> SelectedDeckItemEzVariableContext = new VariableContext<BattleDeckItemContext>(null);
    public BattleDeckItemContext SelectedDeckItem
    {
        get
        {
            return SelectedDeckItemEzVariableContext.Value;
        }

        set
        {
            SelectedDeckItemEzVariableContext.Value = value;
        }
    }

    /// <summary>
    /// Holds 0 when idle; StarUseMode sets it to 1, and StopUseMode only acts when the value is
    /// above 0.
    /// </summary>
    private readonly Property<int> _privateUseModeProperty = new Property<int>();
    public Property<int> UseModeProperty { get { return _privateUseModeProperty; } }
    public int UseMode
    {
        get
        {
            return UseModeProperty.GetValue();
        }

        set
        {
            UseModeProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Number of upgradable cards counted by InitNotification, which resets it to 0 and then
    /// increments it once per card.
    /// </summary>
    private readonly Property<int> _privateNotificationProperty = new Property<int>();
    public Property<int> NotificationProperty { get { return _privateNotificationProperty; } }
    public int Notification
    {
        get
        {
            return NotificationProperty.GetValue();
        }

        set
        {
            NotificationProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateShowDefenseProperty = new Property<bool>();
    public Property<bool> ShowDefenseProperty { get { return _privateShowDefenseProperty; } }
    public bool ShowDefense
    {
        get
        {
            return ShowDefenseProperty.GetValue();
        }

        set
        {
            ShowDefenseProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// Each stores the Time.frameCount of its last run, so repeated calls in the same frame can
    /// return early.
    /// </summary>
    private int LastInitFrame;
    private int LastRestartFrame;


    /// <summary>
    /// The deck must be set in BattleDeckManager before UpdateItems reads its slots. Passing false
    /// keeps the current selection flags. The final RestartUpgradeAnimation returns at once in the
    /// usual case, because UpdateDeckItems already ran it in the same frame.
    /// </summary>
    public void Init(bool changeSelectedItem = true)
    {
        BattleDeckManager.SetDeckItems();
        UpdateItems();
        StopUseMode();
        if (changeSelectedItem)
            UnselectAll();

        if (MovingItem == null)
        {
            MovingItem = new BattleCardItemContext();
            Container.Inject(MovingItem);
        }

        RestartUpgradeAnimation();
    }

    /// <summary>
    /// Dispatches on Type to the matching BattleDeckManager overload with the card's own data. Any
    /// type outside the four cases counts as not upgradable.
    /// </summary>
    private bool IsItemValidForUpdate(BattleCardItemContext item)
    {
        switch (item.Type)
        {
            case CardType.UNIT:
                if (BattleDeckManager.IsValidForUpdate(item.unitData)) return true;
                break;
            case CardType.SPELL:
                if (BattleDeckManager.IsValidForUpdate(item.spellData)) return true;
                break;
            case CardType.WEAPON:
                if (BattleDeckManager.IsValidForUpdate(item.weaponData)) return true;
                break;
            case CardType.ISLAND:
                if (BattleDeckManager.IsValidForUpdate(item.islandData)) return true;
                break;
        }

        return false;
    }
    
    /// <summary>
    /// With checkByFrame true, a second call in the same frame returns at once; with false it
    /// always recounts but still records the frame. Bench cards are counted including those already
    /// in the deck, then the weapon row is counted. For example, 3 upgradable units, 1 spell and an
    /// upgradable island give Notification = 5.
    /// </summary>
    public void InitNotification(bool checkByFrame = false)
    {
        if (LastInitFrame == Time.frameCount && checkByFrame)
            return;
        LastInitFrame = Time.frameCount;

        Notification = 0;

        var itemList = GetCardItemsList(true);
        for (int i = 0; i < itemList.Count; i++)
        {
            if (IsItemValidForUpdate(itemList[i]))
                Notification++;
        }

        var weaponItemList = GetWeaponCardItemsList(true);
        for (int i = 0; i < weaponItemList.Count; i++)
        {
            if (IsItemValidForUpdate(weaponItemList[i]))
                Notification++;
        }
    }

    /// <summary>
    /// Both arguments are ignored. Passing true means a burst of resource changes in one frame
    /// produces a single recount.
    /// </summary>
    void OnResourceVariation(ResourceType arg1, int arg2)
    {
        InitNotification(true);
    }

    /// <summary>
    /// Passes false so the count is always refreshed here, even if a resource change already
    /// recounted it in this frame.
    /// </summary>
    public void UpdateItems()
    {
        InitNotification(false);

        UpdateDeckItems();
        UpdateCardItems();
    }

    /// <summary>
    /// Initialises the root context's board first, then keeps a reference to that same board.
    /// </summary>
    public void InitShips()
    {
        this.GetRootContext().ShipsBoard.Init();
        ShipsBoard = this.GetRootContext().ShipsBoard;
    }

    /// <summary>
    /// Loops to BattleDeckManager.GetSlotsCount() and indexes GetItems() with the same i, so the
    /// item list must have at least that many entries. Existing contexts are reused and new ones
    /// are injected and appended. IsDark is set on every pass, so reused slots stay dark too.
    /// </summary>
    void UpdateDeckItems()
    {
        RestartUpgradeAnimation();

        List<BattleDeckItem> items = BattleDeckManager.GetItems();
        for (int i = 0; i < BattleDeckManager.GetSlotsCount(); i++)
        {
            BattleDeckItemContext item;
            if (DeckItems.Count > i)
            {
                item = DeckItems.GetItem(i);
                item.IsDark = true;
            }
            else
            {
                item = new BattleDeckItemContext();
                item.IsDark = true;
                Container.Inject(item);
                DeckItems.Add(item);
            }

            // An empty slot only gets IsEmpty set, and Init is not called for it.
            if (items[i].IsEmpty)
            {
                item.IsEmpty = true;
            }
            else
            {
                switch (items[i].Type)
                {
                    case CardType.UNIT:
                        item.Init(BattleDeckManager.GetUnitData(items[i].TypeId));
                        break;
                    case CardType.SPELL:
                        item.Init(BattleDeckManager.GetSpellData(items[i].TypeId));
                        break;
                    case CardType.WEAPON:
                        item.Init(BattleDeckManager.GetWeaponData(items[i].TypeId));
                        break;
                    case CardType.ISLAND:
                        // The island slot takes its data from GetIslandData, with no TypeId.
                        item.Init(BattleDeckManager.GetIslandData());
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The score is 100 times the manager's sort number plus MinTHLevel. Units, spells and weapons
    /// read MinTHLevel from level 1 data, while the island reads it through GetIsland with its
    /// TypeID. For example, sort number 1 with MinTHLevel 12 gives 112, which sorts before sort
    /// number 2 with MinTHLevel 5, giving 205. Unknown types score 0.
    /// </summary>
    protected int GetSortId(BattleCardItemContext item)
    {
        switch (item.Type)
        {
            case CardType.UNIT:
                return (100 * BattleDeckManager.GetSortNumber(item.unitData)) + (GameDataManager.GetUnit(item.unitData.TypeID, 1).MinTHLevel);
            case CardType.SPELL:
                return (100 * BattleDeckManager.GetSortNumber(item.spellData)) + (GameDataManager.GetSpell(item.spellData.TypeID, 1).MinTHLevel);
            case CardType.WEAPON:
                return (100 * BattleDeckManager.GetSortNumber(item.weaponData)) + (GameDataManager.GetWeapon(item.weaponData.TypeID, 1).MinTHLevel);
            case CardType.ISLAND:
                return (100 * BattleDeckManager.GetSortNumber(item.islandData)) + (GameDataManager.GetIsland(item.islandData.TypeID).MinTHLevel);
        }

        return 0;
    }

    /// <summary>
    /// Rebuilds the bench of units and spells not yet in the deck, ordered by SortId, reusing
    /// contexts by index. Extra old contexts are removed when the bench shrinks.
    /// </summary>
    void UpdateCardItems()
    {
        // Because of the frame guard, this runs at most once per frame, and it acts on the
        // contexts as they were before this rebuild.
        RestartUpgradeAnimation();

        // The entries are temporary contexts holding only data and Type; deck cards and unsold
        // units are already left out.
        var itemsList = GetCardItemsList();
        foreach (var item in itemsList)
        {
            item.SortId = GetSortId(item);
        }

        int i = 0;
        // OrderBy is stable, so cards with equal SortId keep list order, with units before spells
        // in manager order.
        foreach (var item in itemsList.OrderBy(x => x.SortId))
        {
            BattleCardItemContext itemContext = null;
            if (UnitItems.Count > i)
            {
                itemContext = UnitItems.GetItem(i);
            }
            else
            {
                itemContext = new BattleCardItemContext();
                Container.Inject(itemContext);
                UnitItems.Add(itemContext);
            }

            // GetCardItemsList yields only UNIT and SPELL items, so the other two cases don't
            // arise here.
            switch (item.Type)
            {
                case CardType.UNIT:
                    itemContext.Init(item.unitData);
                    break;
                case CardType.SPELL:
                    itemContext.Init(item.spellData);
                    break;
                case CardType.WEAPON:
                    itemContext.Init(item.weaponData);
                    break;
                case CardType.ISLAND:
                    itemContext.Init(item.islandData);
                    break;
            }

            i++;
        }

        // Trims from the end. For example, with 10 contexts and 7 cards, this removes indices 9, 8
        // and 7.
        while (UnitItems.Count > i)
        {
            UnitItems.Remove(UnitItems.Count - 1);
        }

        // The weapon row is rebuilt with every bench rebuild, so AddCardToDeck refreshes it as
        // well.
        UpdateWeaponCardItems();
    }

    /// <summary>
    /// Same reuse-by-index scheme, extra old contexts removed, for the island and defence weapon
    /// cards. These are shown dark, like the deck slots.
    /// </summary>
    void UpdateWeaponCardItems()
    {
        var itemsList = GetWeaponCardItemsList();

        foreach (var item in itemsList)
        {
            item.SortId = GetSortId(item);
        }

        int i = 0;
        foreach (var item in itemsList.OrderBy(x => x.SortId))
        {
            BattleCardItemContext itemContext = null;
            if (WeaponItems.Count > i)
            {
                itemContext = WeaponItems.GetItem(i);
                // IsDark is reapplied to reused contexts as well as new ones.
                itemContext.IsDark = true;
            }
            else
            {
                itemContext = new BattleCardItemContext();
                itemContext.IsDark = true;
                Container.Inject(itemContext);
                WeaponItems.Add(itemContext);
            }

            // Only ISLAND and WEAPON items come from GetWeaponCardItemsList.
            switch (item.Type)
            {
                case CardType.UNIT:
                    itemContext.Init(item.unitData);
                    break;
                case CardType.SPELL:
                    itemContext.Init(item.spellData);
                    break;
                case CardType.WEAPON:
                    itemContext.Init(item.weaponData);
                    break;
                case CardType.ISLAND:
                    itemContext.Init(item.islandData);
                    break;
            }

            i++;
        }

        while (WeaponItems.Count > i)
        {
            WeaponItems.Remove(WeaponItems.Count - 1);
        }
    }

    /// <summary>
    /// Fills UnitItems in three passes that share the index i: sold units not in the deck, then
    /// spells not in the deck, then defence weapons not in the deck. Contexts past the last filled
    /// index are left in place.
    /// </summary>
    void UpdateCardItemsOld()
    {
        List<UnitData> unitsList = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
        // Orders by MinTHLevel, with ties broken by TypeID.
        unitsList.Sort(delegate(UnitData a, UnitData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });

        int i = 0;
        for (int l = 0; l < unitsList.Count; l ++)
        {
            UnitData data = unitsList[l];
            if (!data.IsSold || BattleDeckManager.IsInDeck(data.TypeID, CardType.UNIT))
                continue;

            BattleCardItemContext item = null;

            if (UnitItems.Count > i)
            {
                item = UnitItems.GetItem(i);
            }
            else
            {
                item = new BattleCardItemContext();
                Container.Inject(item);
                UnitItems.Add(item);
            }

            item.Init(data);
            i ++;
        }

        List<SpellData> spellList = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
        spellList.Sort(delegate(SpellData a, SpellData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });
        
        for (int l = 0; l < spellList.Count; l ++)
        {
            SpellData data = spellList[l];
            if (BattleDeckManager.IsInDeck(data.TypeID, CardType.SPELL))
                continue;

            BattleCardItemContext item = null;

            if (UnitItems.Count > i)
            {
                item = UnitItems.GetItem(i);
            }
            else
            {
                item = new BattleCardItemContext();
                Container.Inject(item);
                UnitItems.Add(item);
            }

            item.Init(data);
            i ++;
        }

        List<WeaponData> weaponList = GameDataManager.GetAllDefenceWeapon(UserProfileManager.GetWeaponLevelMap());
        weaponList.Sort(delegate(WeaponData a, WeaponData b)
        {
            int num = a.MinTHLevel.CompareTo(b.MinTHLevel);
            if (num == 0)
            {
                return a.ResearcherLevel.CompareTo(b.ResearcherLevel);
            }
            return a.TypeID.CompareTo(b.TypeID);
        });
        for (int j = 0; j < weaponList.Count; j ++)
        {
            if (BattleDeckManager.IsInDeck(weaponList[j].TypeID, CardType.WEAPON))
                continue;

            BattleCardItemContext item = null;
            if (j < weaponList.Count)
            {
                WeaponData data2 = weaponList[j];
                if (i >= UnitItems.Count)
                {
                    item = new BattleCardItemContext();
                    Container.Inject(item);
                    UnitItems.Add(item);
                }
                else
                {
                    item = UnitItems.GetItem(i);
                }

                item.Init(data2);
            }
            else if (UnitItems.GetItem(j) == null)
            {
                item = new BattleCardItemContext();
                item.IsEmpty = true;
                UnitItems.Add(item);
            }

            i ++;
        }
    }

    /// <summary>
    /// Builds a temporary list of all units and then all spells, each sorted by MinTHLevel and then
    /// TypeID. It does not filter units on IsSold. It then writes the entries not in the deck into
    /// UnitItems by index and does not trim the extra contexts.
    /// </summary>
    void UpdateCardItemsNew()
    {
        List<BattleCardItemContext> itemsList = new List<BattleCardItemContext>();

        List<UnitData> unitsList = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
        // For example, two units with MinTHLevel 3 and TypeIDs 7 and 2 come out with TypeID 2
        // first.
        unitsList.Sort(delegate(UnitData a, UnitData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });

        int i = 0;
        for (int j = 0; j < unitsList.Count; j++)
        {
            itemsList.Add(new BattleCardItemContext() { unitData = unitsList[j], Type = CardType.UNIT});
            UnitData data = unitsList[j];
        }
        
        List<SpellData> spellList = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
        spellList.Sort(delegate(SpellData a, SpellData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });
        
        for (int j = 0; j < spellList.Count; j++)
        {
            itemsList.Add(new BattleCardItemContext() { spellData = spellList[j], Type = CardType.SPELL});
        }

        for (int j = 0; j < itemsList.Count; j++)
        {
            if (itemsList[j].Type == CardType.UNIT && BattleDeckManager.IsInDeck(itemsList[j].unitData.TypeID, CardType.UNIT))
                continue;
            if (itemsList[j].Type == CardType.SPELL && BattleDeckManager.IsInDeck(itemsList[j].spellData.TypeID, CardType.SPELL))
                continue;
            if (itemsList[j].Type == CardType.WEAPON && BattleDeckManager.IsInDeck(itemsList[j].weaponData.TypeID, CardType.WEAPON))
                continue;
            if (itemsList[j].Type == CardType.ISLAND && BattleDeckManager.IsInDeck(itemsList[j].islandData.TypeID, CardType.ISLAND))
                continue;

            BattleCardItemContext item = null;
            if (UnitItems.Count > i)
            {
                item = UnitItems.GetItem(i);
            }
            else
            {
                item = new BattleCardItemContext();
                Container.Inject(item);
                UnitItems.Add(item);
            }

            switch (itemsList[j].Type)
            {
                case CardType.UNIT:
                    item.Init(itemsList[j].unitData);
                    break;
                case CardType.SPELL:
                    item.Init(itemsList[j].spellData);
                    break;
                case CardType.WEAPON:
                    item.Init(itemsList[j].weaponData);
                    break;
                case CardType.ISLAND:
                    item.Init(itemsList[j].islandData);
                    break;
            }

            i++;
        }
    }

    /// <summary>
    /// Units are included only when IsSold, while spells have no such check. With getDeckItems
    /// true, cards already in the deck are kept, which is how InitNotification counts them. The
    /// result is unsorted, in the order the manager returns.
    /// </summary>
    List<BattleCardItemContext> GetCardItemsList(bool getDeckItems = false)
    {
        List<BattleCardItemContext> itemsList = new List<BattleCardItemContext>();

        List<UnitData> unitsList = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
        for (int i = 0; i < unitsList.Count; i++)
        {
            UnitData data = unitsList[i];
            if (data.IsSold)
            {
                if (getDeckItems || !BattleDeckManager.IsInDeck(data.TypeID, CardType.UNIT))
                {
                    itemsList.Add(new BattleCardItemContext() { unitData = unitsList[i], Type = CardType.UNIT});
                }
            }
        }

        List<SpellData> spellList = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
        for (int i = 0; i < spellList.Count; i++)
        {
            SpellData data = spellList[i];

            if (getDeckItems || !BattleDeckManager.IsInDeck(data.TypeID, CardType.SPELL))
            {
                itemsList.Add(new BattleCardItemContext() { spellData = spellList[i], Type = CardType.SPELL});
            }
        }

        return itemsList;
    }

    /// <summary>
    /// The island card is added unconditionally, using the profile's island level, and defence
    /// weapons already in the deck are skipped.
    /// </summary>
    List<BattleCardItemContext> GetWeaponCardItemsList(bool getDeckItems = false)
    {
        List<BattleCardItemContext> itemsList = new List<BattleCardItemContext>();

        IslandData islandData = GameDataManager.GetIsland(UserProfileManager.GetIslandLevel());
        itemsList.Add(new BattleCardItemContext() { islandData = islandData, Type = CardType.ISLAND});

        List<WeaponData> weaponList = GameDataManager.GetAllDefenceWeapon(UserProfileManager.GetWeaponLevelMap());
        for (int i = 0; i < weaponList.Count; i++)
        {
            if (!BattleDeckManager.IsInDeck(weaponList[i].TypeID, CardType.WEAPON))
            {
                itemsList.Add(new BattleCardItemContext() { weaponData = weaponList[i], Type = CardType.WEAPON});
            }
        }

        return itemsList;
    }

    /// <summary>
    /// Writes sold units that are not in the deck into UnitItems by index, sorted by MinTHLevel and
    /// then TypeID. Contexts beyond the count are not removed.
    /// </summary>
    void UpdateCardUnitItems()
    {
        List<UnitData> unitsList = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
        unitsList.Sort(delegate(UnitData a, UnitData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });

        int itemsCount = 0;
        for (int i = 0; i < unitsList.Count; i ++)
        {
            UnitData data = unitsList[i];
            if (!data.IsSold || BattleDeckManager.IsInDeck(data.TypeID, CardType.UNIT))
                continue;

            BattleCardItemContext item = null;
            
            if (UnitItems.Count > itemsCount)
            {
                item = UnitItems.GetItem(itemsCount);
                item.Init(data);
                itemsCount ++;
            }
            else
            {
                item = new BattleCardItemContext();
                Container.Inject(item);
                item.Init(data);
                UnitItems.Add(item);
                itemsCount ++;
            }
        }
    }

    /// <summary>
    /// The same index-reuse scheme as UpdateCardUnitItems, applied to spells not in the deck and
    /// targeting SpellItems.
    /// </summary>
    void UpdateCardSpellItems()
    {
        List<SpellData> spellList = GameDataManager.GetAllSpells(UserProfileManager.GetSpellsLevelMap());
        spellList.Sort(delegate(SpellData a, SpellData b)
        {
            if (a.MinTHLevel == b.MinTHLevel)
            {
                return a.TypeID.CompareTo(b.TypeID);
            }
            return a.MinTHLevel.CompareTo(b.MinTHLevel);
        });

        int itemsCount = 0;
        for (int i = 0; i < spellList.Count; i ++)
        {
            SpellData data = spellList[i];
            if (BattleDeckManager.IsInDeck(data.TypeID, CardType.SPELL))
                continue;

            BattleCardItemContext item = null;
            
            if (SpellItems.Count > itemsCount)
            {
                item = SpellItems.GetItem(itemsCount);
                item.Init(data);
                itemsCount ++;
            }
            else
            {
                item = new BattleCardItemContext();
                Container.Inject(item);
                item.Init(data);
                SpellItems.Add(item);
                itemsCount ++;
            }
        }
    }


    /// <summary>
    /// Clears both the collection's selected index, with -1, and each item's IsSelected flag, and
    /// also ChangeThisItem on the deck slots. SelectedItem and SelectedDeckItem are not touched,
    /// and SelectItem relies on that.
    /// </summary>
    public void UnselectAll()
    {
        CardFromPosTransform = null;

        DeckItems.SelectItem(-1);
        for (int i = 0; i < DeckItems.Count; i ++)
        {
            DeckItems.GetItem(i).IsSelected          = false;
            DeckItems.GetItem(i).ChangeThisItem      = false;
        }

        UnitItems.SelectItem(-1);
        for (int i = 0; i < UnitItems.Count; i ++)
        {
            UnitItems.GetItem(i).IsSelected = false;
        }

        SpellItems.SelectItem(-1);
        for (int i = 0; i < SpellItems.Count; i ++)
        {
            SpellItems.GetItem(i).IsSelected = false;
        }

        WeaponItems.SelectItem(-1);
        for (int i = 0; i < WeaponItems.Count; i ++)
        {
            WeaponItems.GetItem(i).IsSelected = false;
        }
    }

    /// <summary>
    /// Matches by reference. If the item is not in DeckItems, everything simply stays unselected.
    /// SelectedDeckItem is not set here.
    /// </summary>
    public void SelectDeckItem(BattleDeckItemContext item)
    {
        UnselectAll();

        for (int i = 0; i < DeckItems.Count; i ++)
        {
            if (DeckItems.GetItem(i) == item)
            {
                DeckItems.SelectItem(i);
                DeckItems.GetItem(i).IsSelected = true;
                break;
            }
        }
    }

    /// <summary>
    /// Clears only the card's IsSelected flag; the collection's selected index and SelectedItem
    /// stay as they are. MovingItem must already exist, which Init ensures. Every deck slot starts
    /// TweenRotation until StopUseMode or StopTweenRotation clears it.
    /// </summary>
    public void StarUseMode(BattleCardItemContext item)
    {
        UseMode = 1;

        item.IsSelected = false;
        
        switch (item.Type)
        {
            case CardType.UNIT:
                MovingItem.Init(item.unitData);
                break;
            case CardType.SPELL:
                MovingItem.Init(item.spellData);
                break;
            case CardType.WEAPON:
                MovingItem.Init(item.weaponData);
                break;
            case CardType.ISLAND:
                MovingItem.Init(item.islandData);
                break;
        }

        for (int i = 0; i < DeckItems.Count; i ++)
        {
            DeckItems.GetItem(i).TweenRotation = true;
        }
    }

    /// <summary>
    /// Does nothing when UseMode is 0, so SelectedItem survives then, including when Init calls
    /// this.
    /// </summary>
    public void StopUseMode()
    {
        if (UseMode > 0)
        {
            UseMode = 0;
            SelectedItem = null;
            StopTweenRotation();
        }
    }

    public void StopTweenRotation()
    {
        for (int i = 0; i < DeckItems.Count; i ++)
        {
            DeckItems.GetItem(i).TweenRotation = false;
        }
    }

    /// <summary>
    /// The sound plays before the slot search, even when no slot matches. The slot index is the
    /// position of SelectedDeckItem in DeckItems. The deck slots and bench are rebuilt afterwards,
    /// but UseMode and the notification count are left unchanged.
    /// </summary>
    public void AddCardToDeck()
    {
        SoundManager.PlayOnce(SoundTrigger.chage_card, true);
        for (int i = 0; i < DeckItems.Count; i ++)
        {
            if (DeckItems.GetItem(i) == SelectedDeckItem)
            {
                BattleDeckManager.AddCard((int)i, SelectedItem.id, SelectedItem.Type);
                break;
            }
        }

        UpdateDeckItems();
        UpdateCardItems();
    }

    /// <summary>
    /// SelectedItem is assigned before UnselectAll, which leaves it intact. UnitItems is searched
    /// before WeaponItems, and SpellItems and DeckItems are not searched. When no match is found,
    /// SelectedItem stays set with nothing highlighted.
    /// </summary>
    public void SelectItem(BattleCardItemContext item)
    {
        SelectedItem = item;

        UnselectAll();

        for (int i = 0; i < UnitItems.Count; i ++)
        {
            if (UnitItems.GetItem(i) == item)
            {
                UnitItems.SelectItem(i);
                UnitItems.GetItem(i).IsSelected = true;
                IsDeckCardSelected = false;

                return;
            }
        }

        for (int i = 0; i < WeaponItems.Count; i ++)
        {
            if (WeaponItems.GetItem(i) == item)
            {
                IsDeckCardSelected = true;
                WeaponItems.SelectItem(i);
                WeaponItems.GetItem(i).IsSelected = true;
                return;
            }
        }
    }

    /// <summary>
    /// At most one run per frame. Setting false before true makes the flag change even when it was
    /// already true, so anything watching for a change sees one each time. Only DeckItems and
    /// UnitItems are covered, not the weapon row.
    /// </summary>
    public void RestartUpgradeAnimation()
    {
        if (LastRestartFrame == Time.frameCount)
            return;
        LastRestartFrame = Time.frameCount;

        for (int i = 0; i < DeckItems.Count; i ++)
        {
            BattleDeckItemContext item = DeckItems.GetItem(i);
            if (item.IsValidForUpdate)
            {
                item.RestartUpgradeAnimation = false;
                item.RestartUpgradeAnimation = true;
            }
        }

        for (int i = 0; i < UnitItems.Count; i ++)
        {
            BattleCardItemContext item = UnitItems.GetItem(i);
            if (item.IsValidForUpdate)
            {
                item.RestartUpgradeAnimation = false;
                item.RestartUpgradeAnimation = true;
            }
        }
    }

    /// <summary>
    /// Hooks profile resource changes to OnResourceVariation, which recounts the notification at
    /// most once per frame.
    /// </summary>
    public void OnInject()
    {
        UserProfileManager.OnResourceVariation += OnResourceVariation;
    }
}
