/*
 * Turns the contents of an opened chest into a queue of reward cards and shows them one at a time
 * through bindable properties. Once injected, the context subscribes Init to the ships manager's
 * open-ship event. Init clears the queue and reads the chest's resources, gems, unit, spell,
 * weapon and island cards. For each reward whose amount is not zero (gems must be positive) it
 * builds one OpenShepItem, pairing it with the player's current count and the card count needed
 * for the next level. GetNext then copies the front item into the Property fields a view binds to
 * and removes it, so Init must run before GetNext, and each GetNext call on a non-empty queue
 * consumes one item.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.external.models;
using System.Linq;
using generated.com.albevex.orbix.messages.structures;

using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using src.Interfaces;

/// <summary>
/// One reward entry built by Init and consumed by GetNext; the branch of Init that builds it sets
/// exactly one of the is... flags to true, and count, newCount and capacity feed the two slider
/// values.
/// </summary>
public class OpenShepItem
{
    /// <summary>
    /// Card type id for unit, spell, weapon and island items; resource and gem items use -1.
    /// </summary>
    public int dataId;
    public string name;
    public string cardType;

    public string icon;
    public string iconSmall;
    public string iconSmallBg;
    /// <summary>
    /// Amount granted by the chest for this entry; card entries with 0 here are never queued.
    /// </summary>
    public int addCount;
    /// <summary>
    /// Amount the player held when the item was built; for gems this is read after the chest's gems
    /// have already been added.
    /// </summary>
    public int count;
    /// <summary>
    /// Amount after the reward: current plus added for cards, the same sum clamped to storage
    /// capacity for resources, and the gem balance itself for gems.
    /// </summary>
    public int newCount;
    /// <summary>
    /// For cards, the research card count of the next level, or of the current level when the
    /// next-level lookup returns null.
    /// </summary>
    public int nextLvlCount;
    public bool isUnit;
    public bool isSpell;
    public bool isWeapon;
    public bool isIsland;
    public bool isGems;
    public string rareCard;
    public int rareCardInt;
    public bool isResource;
    /// <summary>
    /// True when count plus addCount reaches nextLvlCount; always false for resources and gems.
    /// </summary>
    public bool isAvalibleNextLvl;
    /// <summary>
    /// Set only for resources, when the current amount plus the reward is at least the storage
    /// capacity.
    /// </summary>
    public bool isOverflowStorage;
    public int level;
    /// <summary>
    /// Denominator of both slider values: storage capacity for resources, the gem balance for gems,
    /// and the next level's card count for cards.
    /// </summary>
    public int capacity;
}

/// <summary>
/// Bindable state for the chest-opening view: it holds the pending item queue and one Property per
/// displayed value.
/// </summary>
public class OpenShepContext : Context, IInitialize
{
    /// <summary>
    /// Pending rewards in the order Init adds them: resources, gems, units by id, spells by id,
    /// weapons by id, then the island; GetNext always takes index 0.
    /// </summary>
    public List<OpenShepItem> items = new List<OpenShepItem>();

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IShipsManager ShipsManager { private get; set; }

    [Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }

    [Inject]
    public ISectorUIManager SectorUIManager { protected get; set; }

    [Inject]
    public IUserPlanet UserPlanet { protected get; set; }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    #region name Property

    /// <summary>
    /// Each region below pairs a private Property with a public accessor for binding and a plain
    /// property that reads and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    #endregion

    #region cardType Property

    private readonly Property<string> _privateCardTypeProperty = new Property<string>();

    public Property<string> CardTypeProperty
    {
        get { return _privateCardTypeProperty; }
    }

    public string CardType
    {
        get { return CardTypeProperty.GetValue(); }
        set { CardTypeProperty.SetValue(value); }
    }

    #endregion

    #region icon Property

    private readonly Property<string> _privateIconProperty = new Property<string>();

    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    #endregion

    #region iconSmall Property

    private readonly Property<string> _privateIconSmallProperty = new Property<string>();

    public Property<string> IconSmallProperty
    {
        get { return _privateIconSmallProperty; }
    }

    public string IconSmall
    {
        get { return IconSmallProperty.GetValue(); }
        set { IconSmallProperty.SetValue(value); }
    }

    #endregion

    #region iconBg Property

    private readonly Property<string> _privateIconBgProperty = new Property<string>();

    public Property<string> IconBgProperty
    {
        get { return _privateIconBgProperty; }
    }

    public string IconBg
    {
        get { return IconBgProperty.GetValue(); }
        set { IconBgProperty.SetValue(value); }
    }

    #endregion

    #region addCount Property

    private readonly Property<int> _privateAddCountProperty = new Property<int>();

    public Property<int> AddCountProperty
    {
        get { return _privateAddCountProperty; }
    }

    public int AddCount
    {
        get { return AddCountProperty.GetValue(); }
        set { AddCountProperty.SetValue(value); }
    }

    #endregion

    #region Count Property

    private readonly Property<int> _privateCountProperty = new Property<int>();

    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    #endregion

    #region newCount Property

    private readonly Property<int> _privateNewCountProperty = new Property<int>();

    public Property<int> NewCountProperty
    {
        get { return _privateNewCountProperty; }
    }

    public int NewCount
    {
        get { return NewCountProperty.GetValue(); }
        set { NewCountProperty.SetValue(value); }
    }

    #endregion

    #region levelStr Property

    private readonly Property<string> _privateLevelStrProperty = new Property<string>();

    public Property<string> LevelStrProperty
    {
        get { return _privateLevelStrProperty; }
    }

    public string LevelStr
    {
        get { return LevelStrProperty.GetValue(); }
        set { LevelStrProperty.SetValue(value); }
    }

    #endregion

    #region nextLvlCount Property

    private readonly Property<int> _privateNextLvlCountProperty = new Property<int>();

    public Property<int> NextLvlCountProperty
    {
        get { return _privateNextLvlCountProperty; }
    }

    public int NextLvlCount
    {
        get { return NextLvlCountProperty.GetValue(); }
        set { NextLvlCountProperty.SetValue(value); }
    }

    #endregion

    #region isAvalibleNextLvl Property

    private readonly Property<bool> _privateIsAvalibleNextLvlProperty = new Property<bool>();

    public Property<bool> IsAvalibleNextLvlProperty
    {
        get { return _privateIsAvalibleNextLvlProperty; }
    }

    public bool IsAvalibleNextLvl
    {
        get { return IsAvalibleNextLvlProperty.GetValue(); }
        set { IsAvalibleNextLvlProperty.SetValue(value); }
    }

    #endregion

    #region isResource Property

    private readonly Property<bool> _privateIsResourceProperty = new Property<bool>();

    public Property<bool> IsResourceProperty
    {
        get { return _privateIsResourceProperty; }
    }

    public bool IsResource
    {
        get { return IsResourceProperty.GetValue(); }
        set { IsResourceProperty.SetValue(value); }
    }

    #endregion

    #region isSpell Property

    private readonly Property<bool> _privateIsSpellProperty = new Property<bool>();

    public Property<bool> IsSpellProperty
    {
        get { return _privateIsSpellProperty; }
    }

    public bool IsSpell
    {
        get { return IsSpellProperty.GetValue(); }
        set { IsSpellProperty.SetValue(value); }
    }

    #endregion

    #region isWeapon Property

    private readonly Property<bool> _privateIsWeaponProperty = new Property<bool>();

    public Property<bool> IsWeaponProperty
    {
        get { return _privateIsWeaponProperty; }
    }

    public bool IsWeapon
    {
        get { return IsWeaponProperty.GetValue(); }
        set { IsWeaponProperty.SetValue(value); }
    }

    #endregion

    #region isGems Property

    private readonly Property<bool> _privateIsGemsProperty = new Property<bool>();

    public Property<bool> IsGemsProperty
    {
        get { return _privateIsGemsProperty; }
    }

    public bool IsGems
    {
        get { return IsGemsProperty.GetValue(); }
        set { IsGemsProperty.SetValue(value); }
    }

    #endregion

    #region isUnit Property

    private readonly Property<bool> _privateIsUnitProperty = new Property<bool>();

    public Property<bool> IsUnitProperty
    {
        get { return _privateIsUnitProperty; }
    }

    public bool IsUnit
    {
        get { return IsUnitProperty.GetValue(); }
        set { IsUnitProperty.SetValue(value); }
    }

    #endregion

    #region use32BitAtlas Property

    /// <summary>
    /// Set by GetNext for spell, weapon and island items and cleared by Reset.
    /// </summary>
    private readonly Property<bool> _privateUse32BitAtlasProperty = new Property<bool>();

    public Property<bool> Use32BitAtlasProperty
    {
        get { return _privateUse32BitAtlasProperty; }
    }

    public bool Use32BitAtlas
    {
        get { return Use32BitAtlasProperty.GetValue(); }
        set { Use32BitAtlasProperty.SetValue(value); }
    }

    #endregion

    #region rareCard Property

    private readonly Property<string> _privateRareCardProperty = new Property<string>();

    public Property<string> RareCardProperty
    {
        get { return _privateRareCardProperty; }
    }

    public string RareCard
    {
        get { return RareCardProperty.GetValue(); }
        set { RareCardProperty.SetValue(value); }
    }

    #endregion

    #region rareCardInt Property

    private readonly Property<int> _privateRareCardIntProperty = new Property<int>();

    public Property<int> RareCardIntProperty
    {
        get { return _privateRareCardIntProperty; }
    }

    public int RareCardInt
    {
        get { return RareCardIntProperty.GetValue(); }
        set { RareCardIntProperty.SetValue(value); }
    }

    #endregion

    #region rareCardColor Property

    /// <summary>
    /// Chosen by GetNext from RareCardInt; a rarity outside 0 to 3 leaves the previous colour in
    /// place.
    /// </summary>
    private readonly Property<Color> _privateRareCardColorProperty = new Property<Color>();

    public Property<Color> RareCardColorProperty
    {
        get { return _privateRareCardColorProperty; }
    }

    public Color RareCardColor
    {
        get { return RareCardColorProperty.GetValue(); }
        set { RareCardColorProperty.SetValue(value); }
    }

    #endregion

    #region greenSliderVal Property

    /// <summary>
    /// Fraction of the item's capacity held before the reward.
    /// </summary>
    private readonly Property<float> _privateGreenSliderValProperty = new Property<float>();

    public Property<float> GreenSliderValProperty
    {
        get { return _privateGreenSliderValProperty; }
    }

    public float GreenSliderVal
    {
        get { return GreenSliderValProperty.GetValue(); }
        set { GreenSliderValProperty.SetValue(value); }
    }

    #endregion

    #region yelowSliderVal Property

    /// <summary>
    /// Fraction of the item's capacity held after the reward.
    /// </summary>
    private readonly Property<float> _privateYelowSliderValProperty = new Property<float>();

    public Property<float> YelowSliderValProperty
    {
        get { return _privateYelowSliderValProperty; }
    }

    public float YelowSliderVal
    {
        get { return YelowSliderValProperty.GetValue(); }
        set { YelowSliderValProperty.SetValue(value); }
    }

    #endregion

    #region isOverflowStorage Property

    private readonly Property<bool> _privateIsOverflowStorageProperty = new Property<bool>();

    public Property<bool> IsOverflowStorageProperty
    {
        get { return _privateIsOverflowStorageProperty; }
    }

    public bool IsOverflowStorage
    {
        get { return IsOverflowStorageProperty.GetValue(); }
        set { IsOverflowStorageProperty.SetValue(value); }
    }

    #endregion

    #region countLeft Property

    /// <summary>
    /// Number of items still queued after the last GetNext call.
    /// </summary>
    private readonly Property<int> _privateCountLeftProperty = new Property<int>();

    public Property<int> CountLeftProperty
    {
        get { return _privateCountLeftProperty; }
    }

    public int CountLeft
    {
        get { return CountLeftProperty.GetValue(); }
        set { CountLeftProperty.SetValue(value); }
    }

    #endregion

    #region shipViewId Property

    /// <summary>
    /// View id of the spaceship entry that Init looks up by the chest's type id.
    /// </summary>
    private readonly Property<int> _privateShipViewIdProperty = new Property<int>();

    public Property<int> ShipViewIdProperty
    {
        get { return _privateShipViewIdProperty; }
    }

    public int ShipViewId
    {
        get { return ShipViewIdProperty.GetValue(); }
        set { ShipViewIdProperty.SetValue(value); }
    }

    #endregion

    #region showShip Property

    private readonly Property<bool> _privateShowShipProperty = new Property<bool>();

    public Property<bool> ShowShipProperty
    {
        get { return _privateShowShipProperty; }
    }

    public bool ShowShip
    {
        get { return ShowShipProperty.GetValue(); }
        set { ShowShipProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Every opened chest raised through this event rebuilds the queue by calling Init.
    /// </summary>
    public void OnInject()
    {
        ShipsManager.OnOpenShip += Init;
    }

    /// <summary>
    /// Looks up the same unit type one level higher; when that lookup returns null the current data
    /// is returned, so callers then compare against the current level's research card count.
    /// </summary>
    protected UnitData GetNextLvlUnitData(UnitData currData)
    {
        UnitData nextUnitData = GameDataManager.GetUnit(currData.TypeID, currData.Level + 1);

        if (nextUnitData == null)
            nextUnitData = currData;

        return nextUnitData;
    }

    /// <summary>
    /// Same fallback as the unit version: the next spell level, or the current data when the lookup
    /// returns null.
    /// </summary>
    protected SpellData GetNextLvlSpellData(SpellData currData)
    {
        SpellData nextSpellData = GameDataManager.GetSpell(currData.TypeID, currData.Level + 1);

        if (nextSpellData == null)
            nextSpellData = currData;

        return nextSpellData;
    }

    /// <summary>
    /// Same fallback for weapons: the next weapon level, or the current data when the lookup
    /// returns null.
    /// </summary>
    protected WeaponData GetNextLvlWeaponData(WeaponData currData)
    {
        WeaponData nextWeaponData = GameDataManager.GetWeapon(currData.TypeID, currData.Level + 1);

        if (nextWeaponData == null)
            nextWeaponData = currData;

        return nextWeaponData;
    }

    /// <summary>
    /// Islands are looked up by level alone, without a type id, and fall back to the current data
    /// when nothing is found.
    /// </summary>
    protected IslandData GetNextLvlIslandData(IslandData currData)
    {
        IslandData nextIslandData = GameDataManager.GetIsland(currData.Level + 1);

        if (nextIslandData == null)
            nextIslandData = currData;

        return nextIslandData;
    }

    /// <summary>
    /// Converts to float so the division is not integer division; capacity 10 and count 6 give 0.6
    /// rather than 0.
    /// </summary>
    private float NormValue(int maxVal, int currentVal)
    {
        return NormValue((float)maxVal, (float)currentVal);
    }

    /// <summary>
    /// Returns 0 when currentVal is 0, otherwise currentVal / maxVal with no clamping, so a new
    /// count above capacity yields more than 1 (11 of 10 gives 1.1).
    /// </summary>
    private float NormValue(float maxVal, float currentVal)
    {
        return currentVal != 0 ? currentVal / maxVal : 0.0f;
    }

    /// <summary>
    /// Rebuilds the reward queue from a chest, discarding any items not yet shown; each reward kind
    /// is checked for null or zero before items are added.
    /// </summary>
    public void Init(Chest chest)
    {
        ShowShip = true;
        // Clearing first keeps leftover items from an earlier chest from mixing with this one.
        items.Clear();

        // The chest type id is passed to the spaceship lookup, and the resulting view id selects
        // which ship the view shows.
        var newSpaceRef = GameDataManager.GetSpaceship(chest.chestTypeId);

        ShipViewId = newSpaceRef.viewId;

        if (chest.resources != null)
        {
            // Resources arrive as a server array and are converted into a map keyed by resource;
            // the map is iterated only if the conversion gives a non-null result.
            ResourceMap rMap = ResourceMap.FromServerArray(chest.resources);

            if (rMap != null)
                foreach (var res in rMap)
                {
                    // Zero entries are skipped so no empty resource card appears.
                    if (res.Value != 0)
                    {
                        // The capacity for this resource is read from the profile's storage
                        // capacities and is used both to clamp newCount and as the slider
                        // denominator.
                        int capacity = UserProfileManager.StorageCapacities[res.Key];
                        // With capacity 1000, current 900 and reward 200, newCount is clamped to
                        // 1000 and isOverflowStorage is true; with reward 50, newCount is 950 and
                        // the flag is false.
                        OpenShepItem rItem = new OpenShepItem
                        {
                            addCount = res.Value,
                            icon = IconKeyMap.Format("Icon_Multiple_{0}", res.Key),
                            name = Localization.Get(res.Key.resource.ToString() + "Name"),
                            rareCard = Localization.Get("ResourcesCard"),
                            cardType = string.Empty,
                            isResource = true,
                            isSpell = false,
                            isUnit = false,
                            isWeapon = false,
                            isIsland = false,
                            isGems = false,
                            dataId = -1,
                            count = UserProfileManager.GetResourceValue(res.Key),
                            level = 0,
                            isAvalibleNextLvl = false,
                            newCount = Mathf.Min(UserProfileManager.GetResourceValue(res.Key) + res.Value, capacity),
                            capacity = capacity,
                            isOverflowStorage = capacity <= UserProfileManager.GetResourceValue(res.Key) + res.Value
                        };

                        items.Add(rItem);
                    }
                }
        }

        if (chest.gems > 0)
        {
            // ChangeGems runs before the item is built, so count, newCount and capacity all hold
            // the balance after the gems were added, and both sliders read 1 unless that balance
            // is 0.
            UserProfileManager.ChangeGems(chest.gems, true);

            int capacity = UserProfileManager.GetGems();
            OpenShepItem rItem = new OpenShepItem
            {
                addCount = chest.gems,
                icon = "MI_crystal",
                name = Localization.Get("Gems"),
                rareCard = Localization.Get("ResourcesCard"),
                cardType = string.Empty,
                isResource = false,
                isSpell = false,
                isUnit = false,
                isWeapon = false,
                isIsland = false,
                isGems = true,
                dataId = -1,

                count = UserProfileManager.GetGems(),
                level = 0,
                isAvalibleNextLvl = false,
                newCount = UserProfileManager.GetGems(),
                capacity = capacity,
                isOverflowStorage = false
            };

            items.Add(rItem);
        }

        // The array index is used as the unit type id; every index is looked up even when its card
        // count is 0, and only entries with a non-zero count are queued.
        if (chest.unitCards != null)
        {
            for (int id = 0; id < chest.unitCards.Length; id++)
            {
                // Uses the level the deck currently has for this unit, so icon, rarity and level
                // match the player's card rather than level 1.
                UnitData newUnitData = GameDataManager.GetUnit(id, BattleDeckManager.GetUnitData(id).Level);

                // Example: the next level needs 10 cards, the player has 6 and the chest adds 5,
                // giving newCount 11, isAvalibleNextLvl true and capacity 10.
                OpenShepItem newUnit = new OpenShepItem
                {
                    addCount = chest.unitCards[id],
                    dataId = id,
                    icon = newUnitData.Icon + "_normal",
                    name = Localization.Get(newUnitData.NameKey),
                    cardType = Localization.Get("Unit"),
                    isResource = false,
                    isSpell = false,
                    isUnit = true,
                    isWeapon = false,
                    isIsland = false,
                    isGems = false,
                    rareCard = Localization.Get("RareCard" + newUnitData.RareCard),
                    rareCardInt = newUnitData.RareCard,
                    count = BattleDeckManager.GetUnitCardCount(id),
                    level = newUnitData.Level,
                    nextLvlCount = GetNextLvlUnitData(newUnitData).ResearchCardCount,
                    isAvalibleNextLvl = GetNextLvlUnitData(newUnitData).ResearchCardCount <= BattleDeckManager.GetUnitCardCount(id) + chest.unitCards[id],
                    newCount = BattleDeckManager.GetUnitCardCount(id) + chest.unitCards[id],
                    capacity = GetNextLvlUnitData(newUnitData).ResearchCardCount,
                    isOverflowStorage = false
                };

                if (newUnit.addCount != 0)
                    items.Add(newUnit);
            }
        }

        if (chest.spellCards != null)
        {
            for (int id = 0; id < chest.spellCards.Length; id++)
            {
                // Ids with no level-1 spell data are skipped before the deck is queried for that
                // id.
                SpellData tmpData = GameDataManager.GetSpell(id, 1);

                if (tmpData == null)
                    continue;

                SpellData newSpellData = GameDataManager.GetSpell(id, BattleDeckManager.GetSpellData(id).Level);

                OpenShepItem newSpell = new OpenShepItem
                {
                    addCount = chest.spellCards[id],
                    dataId = id,
                    icon = newSpellData.Icon,
                    name = Localization.Get(newSpellData.NameKey),
                    cardType = Localization.Get("Spell"),
                    isResource = false,
                    isSpell = true,
                    isUnit = false,
                    isWeapon = false,
                    isIsland = false,
                    isGems = false,
                    rareCard = Localization.Get("RareCard" + newSpellData.RareCard),
                    rareCardInt = newSpellData.RareCard,
                    count = BattleDeckManager.GetSpellCardCount(id),
                    level = newSpellData.Level,
                    nextLvlCount = GetNextLvlSpellData(newSpellData).ResearchCardCount,
                    isAvalibleNextLvl = GetNextLvlSpellData(newSpellData).ResearchCardCount <= BattleDeckManager.GetSpellCardCount(id) + chest.spellCards[id],
                    newCount = BattleDeckManager.GetSpellCardCount(id) + chest.spellCards[id],
                    capacity = GetNextLvlSpellData(newSpellData).ResearchCardCount,
                    isOverflowStorage = false
                };

                if (newSpell.addCount != 0)
                    items.Add(newSpell);
            }
        }

        if (chest.weaponCards != null)
        {
            for (int id = 0; id < chest.weaponCards.Length; id++)
            {
                // A weapon is processed only when the deck has data for the id and a building can
                // be found for it from the profile's weapon level map.
                if (BattleDeckManager.GetWeaponData(id) != null)
                {
                    BuildingData weaponData = GameDataManager.GetBuildingDataForWeapon(id, UserProfileManager.GetWeaponLevelMap());

                    if (weaponData == null)
                        continue;

                    WeaponData newWeaponData = GameDataManager.GetWeapon(id, BattleDeckManager.GetWeaponData(id).Level);

                    // The localized building name is inserted into the WeaponCard format string to
                    // form the card type; the large icon comes from the building and the small
                    // icon and its background from the weapon.
                    string buildingType = Localization.Localize(weaponData.NameKey);

                    OpenShepItem newWeapon = new OpenShepItem
                    {
                        addCount = chest.weaponCards[id],
                        dataId = id,
                        icon = weaponData.Icon,
                        iconSmall = newWeaponData.Icon,
                        iconSmallBg = newWeaponData.GetBgSmallIcon(newWeaponData.Icon),
                        name = Localization.Get(newWeaponData.NameKey),
                        cardType = string.Format(Localization.Localize("WeaponCard"), buildingType),
                        isResource = false,
                        isSpell = false,
                        isUnit = false,
                        isWeapon = true,
                        isIsland = false,
                        isGems = false,
                        rareCard = Localization.Get("RareCard" + newWeaponData.RareCard),
                        rareCardInt = newWeaponData.RareCard,
                        count = BattleDeckManager.GetWeaponCardCount(id),
                        level = newWeaponData.Level,
                        nextLvlCount = GetNextLvlWeaponData(newWeaponData).ResearchCardCount,
                        isAvalibleNextLvl = GetNextLvlWeaponData(newWeaponData).ResearchCardCount <= BattleDeckManager.GetWeaponCardCount(id) + chest.weaponCards[id],
                        newCount = BattleDeckManager.GetWeaponCardCount(id) + chest.weaponCards[id],
                        capacity = GetNextLvlWeaponData(newWeaponData).ResearchCardCount,
                        isOverflowStorage = false
                    };

                    if (newWeapon.addCount != 0)
                        items.Add(newWeapon);
                }
            }
        }

        // Only the deck's current island is considered, with chest.islandsCards as its single
        // count; cardType is left unset, so it stays null for this item.
        IslandData islandData = BattleDeckManager.GetIslandData();

        if (islandData != null)
        {
            OpenShepItem newIsland = new OpenShepItem
            {
                addCount = chest.islandsCards,
                dataId = islandData.TypeID,
                icon = islandData.Icon,
                name = Localization.Get(islandData.NameKey),
                isResource = false,
                isSpell = false,
                isUnit = false,
                isWeapon = false,
                isIsland = true,
                isGems = false,
                rareCard = Localization.Get("RareCard" + islandData.RareCard),
                rareCardInt = islandData.RareCard,
                count = BattleDeckManager.GetIslandCardCount(),
                level = islandData.Level,
                nextLvlCount = GetNextLvlIslandData(islandData).ResearchCardCount,
                isAvalibleNextLvl = GetNextLvlIslandData(islandData).ResearchCardCount <= BattleDeckManager.GetIslandCardCount() + chest.islandsCards,
                newCount = BattleDeckManager.GetIslandCardCount() + chest.islandsCards,
                capacity = GetNextLvlIslandData(islandData).ResearchCardCount,
                isOverflowStorage = false
            };

            // As with the other cards, the island is queued only when the chest adds a non-zero
            // count.
            if (newIsland.addCount != 0)
                items.Add(newIsland);
        }
    }

    /// <summary>
    /// Puts the view's icon and flags into a placeholder state; the queue, counts and sliders are
    /// left as they are.
    /// </summary>
    public void Reset()
    {
        this.Icon = "AskSignIconGrey";
        IsResource = true;
        IsWeapon = false;
        Use32BitAtlas = false;
        IsResource = true;
        RareCardInt = 0;
    }

    /// <summary>
    /// Shows the front item by copying its fields into the bound properties and deriving colour,
    /// level text and slider values, then removes it; an empty queue returns at once and leaves
    /// every property unchanged.
    /// </summary>
    public void GetNext()
    {
        if (items.Count == 0)
            return;


        // Spell, weapon and island art uses the 32-bit atlas; unit, resource and gem art does not.
        Use32BitAtlas = items[0].isSpell || items[0].isWeapon || items[0].isIsland;

        Name = items[0].name;
        CardType = items[0].cardType;

        // Each counter is written as 0 before its real value, so two consecutive items with equal
        // counts still produce two writes to the property.
        AddCount = 0;
        AddCount = items[0].addCount;

        Count = 0;
        Count = items[0].count;

        NewCount = 0;
        NewCount = items[0].newCount;

        NextLvlCount = 0;
        NextLvlCount = items[0].nextLvlCount;

        Icon = items[0].icon;

        // Only weapon items carry small icons; for every other item these are set to null.
        IconSmall = items[0].iconSmall;
        IconBg = items[0].iconSmallBg;

        RareCard = items[0].rareCard;
        RareCardInt = items[0].rareCardInt;

        // No island flag is copied, so an island item leaves all five of these false.
        IsResource = items[0].isResource;
        IsSpell = items[0].isSpell;
        IsUnit = items[0].isUnit;
        IsWeapon = items[0].isWeapon;
        IsGems = items[0].isGems;

        // Rarity 0 is white and 1 to 3 get fixed colours; any other value skips the assignment and
        // keeps the colour of the previous item.
        switch (RareCardInt)
        {
            case 0:
                RareCardColor = Color.white;
                break;
            case 1:
                RareCardColor = new Color(82.0f / 255.0f, 220.0f / 255.0f, 1.0f);
                break;
            case 2:
                RareCardColor = new Color(220.0f / 255.0f, 153.0f / 255.0f, 1.0f);
                break;
            case 3:
                RareCardColor = new Color(1.0f, 182.0f / 255.0f, 87.0f / 255.0f);
                break;
            default:
                break;
        }

        // The level text is the localized label plus the level number; resources and gems show
        // level 0.
        LevelStr = Localization.Get("LevelLbl") + " " + items[0].level;

        IsAvalibleNextLvl = items[0].isAvalibleNextLvl;

        // For the unit example above (capacity 10, count 6, newCount 11), green is 0.6 and yellow
        // is 1.1; for a resource with capacity 1000, count 900 and newCount 1000, they are 0.9 and
        // 1.0.
        GreenSliderVal = NormValue(items[0].capacity, items[0].count);
        YelowSliderVal = NormValue(items[0].capacity, items[0].newCount);

        IsOverflowStorage = items[0].isOverflowStorage;

        // Removing after reading keeps index 0 pointing at the next reward; with three items
        // queued, the first call leaves CountLeft at 2.
        items.RemoveAt(0);
        CountLeft = items.Count;
    }
}
