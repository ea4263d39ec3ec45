/*
 * Holds the bindable state for a chest shop window: chest slots, treasure offers, and three daily
 * offers bought with gold (one resource and two cards). Each bindable value is an EZData Property
 * with a plain typed wrapper. Init fills chests, then treasures, then daily items, from the
 * injected managers. A daily purchase starts in an OnClick handler, which shows a confirmation
 * dialog. Its callback sets buyItemType and runs BuyDailyItemsAction. BuyDailiItem reads
 * buyItemType to build the message, and OnBuyDailiItem applies the reply to the profile, the buy
 * counters and the deck, then rebuilds the daily item values.
 */
using EZData;
using IoC;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using Albevex.Serialization;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowChestShopContext : Context
{
    /// <summary>
    /// The injected dependencies have public setters so the container can assign them, but private
    /// or protected getters, so only this class and its subclasses can read them.
    /// </summary>
    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IShipsManager ShipsManager { private get; set; }

    [Inject]
    public IContainer Container { protected get; set; }

    [Inject]
    public IDailyItemsManager DailyItemsManager
    {
        private get;
        set;
    }

    [Inject]
    public IUserProfileManager UserProfileManager
    {
        private get;
        set;
    }

    [Inject]
    public IActionManager ActionManager
    {
        protected get;
        set;
    }

    [Inject]
    public IBattleDeckManager BattleDeckManager
    {
        protected get;
        set;
    }

    /// <summary>
    /// Holds which daily offer was last confirmed: 0 is the resource, 1 the common card and 2 the
    /// rare card. The confirmation callbacks write it and BuyDailiItem reads it. Any other value
    /// sends a message with none of the three item fields set.
    /// </summary>
    public int buyItemType;

    /// <summary>
    /// Chest slot contexts, addressed by index. The code here only reuses or appends items and
    /// never removes them, so a slot keeps its last Init state until it is initialised again.
    /// </summary>
    private readonly Collection<ChestItemContext> _privateChestItems = new Collection<ChestItemContext>(false);

    public Collection<ChestItemContext> ChestItems
    {
        get { return _privateChestItems; }
    }

    /// <summary>
    /// Treasure offer contexts, addressed by their position among the shown (nonzero-gem) treasures
    /// rather than by position in the game data.
    /// </summary>
    private readonly Collection<TreasureItemContext> _privateTreasureItems = new Collection<TreasureItemContext>(false);

    public Collection<TreasureItemContext> TreasureItems
    {
        get { return _privateTreasureItems; }
    }

    /// <summary>
    /// Each bindable value below follows the same pattern: a readonly Property field, a getter that
    /// exposes the Property for binding, and a typed wrapper whose GetValue and SetValue go through
    /// that Property.
    /// </summary>
    private readonly Property<string> _privateRecForGoldTitleProperty = new Property<string>();

    public Property<string> RecForGoldTitleProperty
    {
        get { return _privateRecForGoldTitleProperty; }
    }

    public string RecForGoldTitle
    {
        get { return RecForGoldTitleProperty.GetValue(); }
        set { RecForGoldTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRecForGoldNameProperty = new Property<string>();

    public Property<string> RecForGoldNameProperty
    {
        get { return _privateRecForGoldNameProperty; }
    }

    public string RecForGoldName
    {
        get { return RecForGoldNameProperty.GetValue(); }
        set { RecForGoldNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateGoldForRecIconProperty = new Property<string>();

    public Property<string> GoldForRecIconProperty
    {
        get { return _privateGoldForRecIconProperty; }
    }

    public string GoldForRecIcon
    {
        get { return GoldForRecIconProperty.GetValue(); }
        set { GoldForRecIconProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRecForGoldPriceProperty = new Property<int>();

    public Property<int> RecForGoldPriceProperty
    {
        get { return _privateRecForGoldPriceProperty; }
    }

    public int RecForGoldPrice
    {
        get { return RecForGoldPriceProperty.GetValue(); }
        set { RecForGoldPriceProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateRecForGoldPriceColorProperty = new Property<Color>();

    public Property<Color> RecForGoldPriceColorProperty
    {
        get { return _privateRecForGoldPriceColorProperty; }
    }

    public Color RecForGoldPriceColor
    {
        get { return RecForGoldPriceColorProperty.GetValue(); }
        set { RecForGoldPriceColorProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRecForGoldCountProperty = new Property<int>();

    public Property<int> RecForGoldCountProperty
    {
        get { return _privateRecForGoldCountProperty; }
    }

    public int RecForGoldCount
    {
        get { return RecForGoldCountProperty.GetValue(); }
        set { RecForGoldCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds an icon sprite key, not a number; InitDailyItems builds it from the resource type
    /// name.
    /// </summary>
    private readonly Property<string> _privateRecForGoldIconCountProperty = new Property<string>();

    public Property<string> RecForGoldIconCountProperty
    {
        get { return _privateRecForGoldIconCountProperty; }
    }

    public string RecForGoldIconCount
    {
        get { return RecForGoldIconCountProperty.GetValue(); }
        set { RecForGoldIconCountProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCommonCardForGoldPriceProperty = new Property<int>();

    public Property<int> CommonCardForGoldPriceProperty
    {
        get { return _privateCommonCardForGoldPriceProperty; }
    }

    public int CommonCardForGoldPrice
    {
        get { return CommonCardForGoldPriceProperty.GetValue(); }
        set { CommonCardForGoldPriceProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateCommonCardForGoldPriceColorProperty = new Property<Color>();

    public Property<Color> CommonCardForGoldPriceColorProperty
    {
        get { return _privateCommonCardForGoldPriceColorProperty; }
    }

    public Color CommonCardForGoldPriceColor
    {
        get { return CommonCardForGoldPriceColorProperty.GetValue(); }
        set { CommonCardForGoldPriceColorProperty.SetValue(value); }
    }

    /// <summary>
    /// Display text made from the localized "LabelX" string, a space and the count. The raw number
    /// is kept separately in CommonCardForGoldCountInt.
    /// </summary>
    private readonly Property<string> _privateCommonCardForGoldCountProperty = new Property<string>();

    public Property<string> CommonCardForGoldCountProperty
    {
        get { return _privateCommonCardForGoldCountProperty; }
    }

    public string CommonCardForGoldCount
    {
        get { return CommonCardForGoldCountProperty.GetValue(); }
        set { CommonCardForGoldCountProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCommonCardForGoldCountIntProperty = new Property<int>();

    public Property<int> CommonCardForGoldCountIntProperty
    {
        get { return _privateCommonCardForGoldCountIntProperty; }
    }

    public int CommonCardForGoldCountInt
    {
        get { return CommonCardForGoldCountIntProperty.GetValue(); }
        set { CommonCardForGoldCountIntProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds the DailyItemType of the common card offer, cast to int.
    /// </summary>
    private readonly Property<int> _privateCommonCardForGoldTypeProperty = new Property<int>();

    public Property<int> CommonCardForGoldTypeProperty
    {
        get { return _privateCommonCardForGoldTypeProperty; }
    }

    public int CommonCardForGoldType
    {
        get { return CommonCardForGoldTypeProperty.GetValue(); }
        set { CommonCardForGoldTypeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCommonCardForGoldIconProperty = new Property<string>();

    public Property<string> CommonCardForGoldIconProperty
    {
        get { return _privateCommonCardForGoldIconProperty; }
    }

    public string CommonCardForGoldIcon
    {
        get { return CommonCardForGoldIconProperty.GetValue(); }
        set { CommonCardForGoldIconProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCommonCardForGoldManaProperty = new Property<int>();

    public Property<int> CommonCardForGoldManaProperty
    {
        get { return _privateCommonCardForGoldManaProperty; }
    }

    public int CommonCardForGoldMana
    {
        get { return CommonCardForGoldManaProperty.GetValue(); }
        set { CommonCardForGoldManaProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCommonCardForGoldNameProperty = new Property<string>();

    public Property<string> CommonCardForGoldNameProperty
    {
        get { return _privateCommonCardForGoldNameProperty; }
    }

    public string CommonCardForGoldName
    {
        get { return CommonCardForGoldNameProperty.GetValue(); }
        set { CommonCardForGoldNameProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRareCardForGoldPriceProperty = new Property<int>();

    public Property<int> RareCardForGoldPriceProperty
    {
        get { return _privateRareCardForGoldPriceProperty; }
    }

    public int RareCardForGoldPrice
    {
        get { return RareCardForGoldPriceProperty.GetValue(); }
        set { RareCardForGoldPriceProperty.SetValue(value); }
    }

    private readonly Property<Color> _privateRareCardForGoldPriceColorProperty = new Property<Color>();

    public Property<Color> RareCardForGoldPriceColorProperty
    {
        get { return _privateRareCardForGoldPriceColorProperty; }
    }

    public Color RareCardForGoldPriceColor
    {
        get { return RareCardForGoldPriceColorProperty.GetValue(); }
        set { RareCardForGoldPriceColorProperty.SetValue(value); }
    }

    /// <summary>
    /// Same as the common card count: "LabelX" text plus the count, with the raw number kept in
    /// RareCardForGoldCountInt.
    /// </summary>
    private readonly Property<string> _privateRareCardForGoldCountProperty = new Property<string>();

    public Property<string> RareCardForGoldCountProperty
    {
        get { return _privateRareCardForGoldCountProperty; }
    }

    public string RareCardForGoldCount
    {
        get { return RareCardForGoldCountProperty.GetValue(); }
        set { RareCardForGoldCountProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRareCardForGoldCountIntProperty = new Property<int>();

    public Property<int> RareCardForGoldCountIntProperty
    {
        get { return _privateRareCardForGoldCountIntProperty; }
    }

    public int RareCardForGoldCountInt
    {
        get { return RareCardForGoldCountIntProperty.GetValue(); }
        set { RareCardForGoldCountIntProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRareCardForGoldIconProperty = new Property<string>();

    public Property<string> RareCardForGoldIconProperty
    {
        get { return _privateRareCardForGoldIconProperty; }
    }

    public string RareCardForGoldIcon
    {
        get { return RareCardForGoldIconProperty.GetValue(); }
        set { RareCardForGoldIconProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRareCardForGoldManaProperty = new Property<int>();

    public Property<int> RareCardForGoldManaProperty
    {
        get { return _privateRareCardForGoldManaProperty; }
    }

    public int RareCardForGoldMana
    {
        get { return RareCardForGoldManaProperty.GetValue(); }
        set { RareCardForGoldManaProperty.SetValue(value); }
    }

    private readonly Property<string> _privateRareCardForGoldNameProperty = new Property<string>();

    public Property<string> RareCardForGoldNameProperty
    {
        get { return _privateRareCardForGoldNameProperty; }
    }

    public string RareCardForGoldName
    {
        get { return RareCardForGoldNameProperty.GetValue(); }
        set { RareCardForGoldNameProperty.SetValue(value); }
    }

    private readonly Property<int> _privateRareCardForGoldTypeProperty = new Property<int>();

    public Property<int> RareCardForGoldTypeProperty
    {
        get { return _privateRareCardForGoldTypeProperty; }
    }

    public int RareCardForGoldType
    {
        get { return RareCardForGoldTypeProperty.GetValue(); }
        set { RareCardForGoldTypeProperty.SetValue(value); }
    }
    /// <summary>
    /// The maximum number of chest slots InitChests fills, from the purchasable list and the
    /// empty-slot list combined.
    /// </summary>
    public const int CHEST_COUNT = 3;
    /// <summary>
    /// Becomes true at the end of InitTreasures and is never reset here.
    /// </summary>
    public bool isInit = false;

    /// <summary>
    /// Runs the three fills in order. isInit is set by the second step, so it is already true while
    /// InitDailyItems is still running.
    /// </summary>
    public void Init()
    {
        InitChests();
        InitTreasures();
        InitDailyItems();
    }

    /// <summary>
    /// Rebuilds every daily offer value from DailyItemsManager. It runs on Init and again after
    /// each successful purchase reply, so it overwrites whatever the previous pass set.
    /// </summary>
    public void InitDailyItems()
    {
        // Affordability works by turning the price into a ResourceMap from text and comparing it
        // with the stored resources. For example, a price of 250 builds "250 Gold", and the price
        // is shown white only if the stored resources are >= that map, otherwise red.
        RecForGoldPrice = DailyItemsManager.GoldForRec.GetBuyPrice();
        // The resource offer's Id is converted to a ResourceType and its name is appended to
        // "Icon_Single_" to form the icon key.
        RecForGoldIconCount = "Icon_Single_" + ResourceType.FromInt(DailyItemsManager.GoldForRec.Id);
        if (UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(RecForGoldPrice + " Gold"))
            RecForGoldPriceColor = Color.white;
        else
            RecForGoldPriceColor = GUIConfig.RED;
        RecForGoldCount = DailyItemsManager.GoldForRec.Count;
        // The title key is the resource type name plus "Name". The display name uses the same key
        // with a "DailyItem" prefix.
        RecForGoldTitle = Localization.Get(ResourceType.FromInt(DailyItemsManager.GoldForRec.Id) + ("Name"), true);
        RecForGoldName = Localization.Get(("DailyItem" + ResourceType.FromInt(DailyItemsManager.GoldForRec.Id) + ("Name")), true);


        CommonCardForGoldPrice = DailyItemsManager.CommonCardForGold.GetBuyPrice();
        if (UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(CommonCardForGoldPrice + " Gold"))
            CommonCardForGoldPriceColor = Color.white;
        else
            CommonCardForGoldPriceColor = GUIConfig.RED;
        CommonCardForGoldCount = Localization.Get("LabelX", true) + " " + DailyItemsManager.CommonCardForGold.Count.ToString();
        CommonCardForGoldCountInt = DailyItemsManager.CommonCardForGold.Count;
        // The type is stored as int for binding. The switch below still reads the enum from the
        // manager.
        CommonCardForGoldType = (int)DailyItemsManager.CommonCardForGold.Type;
        RareCardForGoldPrice = DailyItemsManager.RareCardForGold.GetBuyPrice();
        if (UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(RareCardForGoldPrice + " Gold"))
            RareCardForGoldPriceColor = Color.white;
        else
            RareCardForGoldPriceColor = GUIConfig.RED;

        // The icon, name and mana come from level 1 card data. A type other than Spell or Unit
        // leaves these three values as the previous pass set them.
        switch (DailyItemsManager.CommonCardForGold.Type)
        {
            case DailyItemType.Spell:
                {
                    SpellData data = GameDataManager.GetSpell(DailyItemsManager.CommonCardForGold.Id, 1);
                    CommonCardForGoldIcon = data.Icon;
                    CommonCardForGoldName = Localization.Get(data.NameKey, true);
                    CommonCardForGoldMana = data.StartManaCost;
                    break;
                }
            case DailyItemType.Unit:
                {
                    UnitData data = GameDataManager.GetUnit(DailyItemsManager.CommonCardForGold.Id, 1);
                    // Unit icons get a "_normal" suffix, while spell icons are used as stored.
                    // Unit mana comes from GetManaCost(1), and spell mana from StartManaCost.
                    CommonCardForGoldIcon = data.Icon + "_normal";
                    CommonCardForGoldName = Localization.Get(data.NameKey, true);
                    CommonCardForGoldMana = data.GetManaCost(1);
                    break;
                }
        }

        // The rare card uses the same build as the common card: count label, raw count, int type,
        // then level 1 data looked up by type.
        RareCardForGoldCount = Localization.Get("LabelX", true) + " " + DailyItemsManager.RareCardForGold.Count.ToString();
        RareCardForGoldCountInt = DailyItemsManager.RareCardForGold.Count;
        RareCardForGoldType = (int)DailyItemsManager.RareCardForGold.Type;
        switch (DailyItemsManager.RareCardForGold.Type)
        {
            case DailyItemType.Spell:
                {
                    SpellData data = GameDataManager.GetSpell(DailyItemsManager.RareCardForGold.Id, 1);
                    RareCardForGoldIcon = data.Icon;
                    RareCardForGoldName = Localization.Get(data.NameKey, true);
                    RareCardForGoldMana = data.StartManaCost;
                    break;
                }
            case DailyItemType.Unit:
                {
                    UnitData data = GameDataManager.GetUnit(DailyItemsManager.RareCardForGold.Id, 1);
                    RareCardForGoldIcon = data.Icon + "_normal";
                    RareCardForGoldName = Localization.Get(data.NameKey, true);
                    RareCardForGoldMana = data.GetManaCost(1);
                    break;
                }
        }
    }
    /// <summary>
    /// Fills chest slots in two passes. The first pass uses up to CHEST_COUNT purchasable chests,
    /// initialised with false, and records their ChestType values. If fewer than CHEST_COUNT came
    /// back, the second pass asks for that many empty-slot chests, passing the recorded types. It
    /// places them in the following slots, initialised with true. For example, one purchasable
    /// chest fills slot 0, then two empty-slot chests go to slots 1 and 2.
    /// </summary>
    public void InitChests()
    {
        List<ChestGenData> chestGenDatas = ShipsManager.GetChestIdForBuying();
        List<int> chestTypes = new List<int>();
        // The loop bound is the smaller of the list count and CHEST_COUNT, so extra entries beyond
        // three are ignored.
        for (int i = 0; i < (chestGenDatas.Count <= CHEST_COUNT ? chestGenDatas.Count : CHEST_COUNT); i++)
        {
            ChestItemContext itemContext;
            // Existing contexts are reused by index. New ones are injected before being added so
            // their dependencies are set before Init runs.
            if (ChestItems.Count > i)
            {
                itemContext = ChestItems.GetItem(i);
            }
            else
            {
                itemContext = new ChestItemContext();
                Container.Inject(itemContext);
                ChestItems.Add(itemContext);
            }
            if (chestGenDatas.Count > i)
            {
                itemContext.Init(chestGenDatas[i], false);
                chestTypes.Add(chestGenDatas[i].ChestType);
            }
        }

        // This pass runs only when the first list is shorter than CHEST_COUNT, so it never runs
        // when three or more purchasable chests exist.
        if (chestGenDatas.Count < CHEST_COUNT)
        {
            int freeSlotCount = CHEST_COUNT - chestGenDatas.Count;
            // The variable is reassigned here. From this point, index i refers to the empty-slot
            // list, not the purchasable one.
            chestGenDatas = ShipsManager.GetChestIdForBuyingEmptySlots(freeSlotCount, chestTypes);
            for (int i = 0; i < freeSlotCount; i++)
            {
                ChestItemContext itemContext;
                // The slot index starts right after the purchasable chests: with 1 purchasable
                // chest, freeSlotCount is 2, and i = 0 and 1 map to slots 1 and 2.
                var num = (CHEST_COUNT - freeSlotCount) + i;
                if (ChestItems.Count > num)
                {
                    itemContext = ChestItems.GetItem(num);
                }
                else
                {
                    itemContext = new ChestItemContext();
                    Container.Inject(itemContext);
                    ChestItems.Add(itemContext);
                }
                // If the empty-slot list holds fewer than freeSlotCount entries, the remaining
                // slots are still created or kept, but they are not initialised in this call.
                if (chestGenDatas.Count > i)
                {
                    itemContext.Init(chestGenDatas[i], true);
                }
            }
        }
    }

    /// <summary>
    /// Treasure contexts past the number shown this time are left in TreasureItems unchanged,
    /// because this method only reuses or appends.
    /// </summary>
    public void InitTreasures()
    {
        List<TreasureData> treasureDatas = GameDataManager.GetTreasures();
        int shown = 0;
        for (int i = 0; i < treasureDatas.Count; i++)
        {
            // Treasures with zero gems are skipped. Reuse and append go by the count of shown
            // items, not by data position.
            if (treasureDatas[i].GemsQuantity != 0)
            {
                TreasureItemContext itemContext;
                if (TreasureItems.Count > shown)
                {
                    itemContext = TreasureItems.GetItem(shown);
                }
                else
                {
                    itemContext = new TreasureItemContext();
                    Container.Inject(itemContext);
                    TreasureItems.Add(itemContext);
                }
                // Init runs on both reused and new contexts, so a reused context is overwritten
                // with whichever treasure now occupies its shown position.
                itemContext.Init(treasureDatas[i]);
                shown++;
            }
        }

        isInit = true;
    }

    /// <summary>
    /// Shows a confirmation dialog with the localized offer name. buyItemType is assigned only
    /// inside the callback given to the dialog, so cancelling the dialog leaves the previous choice
    /// in place.
    /// </summary>
    public void OnClickRec()
    {
        string text = string.Format(Localization.Localize("BuyConfromDialog"), RecForGoldName);
        string title = Localization.Localize("BuyConfromDialogTitle");
        MainMenuController.Instance.ShowInfoDialog2(title, text, new System.Action(delegate()
        {
            buyItemType = 0;
            ActionManager.RunAction<BuyDailyItemsAction>();
        }));
    }

    /// <summary>
    /// Same flow as OnClickRec, with type 1 for the common card offer.
    /// </summary>
    public void OnClickCommon()
    {
        string text = string.Format(Localization.Localize("BuyConfromDialog"), CommonCardForGoldName);
        string title = Localization.Localize("BuyConfromDialogTitle");
        MainMenuController.Instance.ShowInfoDialog2(title, text, new System.Action(delegate()
        {
            buyItemType = 1;
            ActionManager.RunAction<BuyDailyItemsAction>();
        }));
   }

    /// <summary>
    /// Same flow as OnClickRec, with type 2 for the rare card offer.
    /// </summary>
    public void OnClickRare()
    {
        string text = string.Format(Localization.Localize("BuyConfromDialog"), RareCardForGoldName);
        string title = Localization.Localize("BuyConfromDialogTitle");
        MainMenuController.Instance.ShowInfoDialog2(title, text, new System.Action(delegate()
        {
            buyItemType = 2;
            ActionManager.RunAction<BuyDailyItemsAction>();
        }));
    }

    /// <summary>
    /// Builds a BuyDailyItem message with exactly one field set, according to buyItemType. Cards
    /// are encoded as type * 10000 + id. For example, a Type value of 2 with Id 15 sends 20015. The
    /// encoding relies on card ids staying below 10000, so the two parts can be separated again.
    /// </summary>
    public void BuyDailiItem()
    {
        BuyDailyItem cmd = new BuyDailyItem();
        switch (buyItemType)
        {
            case 0: 
                cmd.resource = DailyItemsManager.GoldForRec.Id;
                break;
            case 1:
                cmd.commonCard = ((int)DailyItemsManager.CommonCardForGold.Type * 10000) + DailyItemsManager.CommonCardForGold.Id;
                break;
            case 2:
                cmd.rareCard = ((int)DailyItemsManager.RareCardForGold.Type * 10000) + DailyItemsManager.RareCardForGold.Id;
               break;
        }
        // The reply is delivered to OnBuyDailiItem as a BasicCommand.
        MainConnection.SendMessage(cmd, new System.Action<BasicCommand>(OnBuyDailiItem));
    }

    /// <summary>
    /// Applies a purchase reply. A command that is not a BuyDailyItemResponse is ignored, and
    /// nothing is refreshed.
    /// </summary>
    public void OnBuyDailiItem(BasicCommand cmd)
    {
        BuyDailyItemResponse response = cmd as BuyDailyItemResponse;
        if (response != null)
        {
            // A positive resource means the resource offer was bought. A ResourceMap is built from
            // the text "<itemCount> <resource type name>" and passed to ChangeStored, and that
            // offer's buy counter goes up by one.
            if (response.resource>0)
            {
                ResourceMap map = ResourceMap.StringToResourceMap(response.itemCount+" "+ResourceType.FromInt(response.resource));
                UserProfileManager.ChangeStored(map);
                DailyItemsManager.GoldForRec.BuyCount++;
            }


            if (response.commonCard>0||response.rareCard>0)
            {
                // If both card fields are positive, only the common card is counted and decoded.
                // The rare card value is ignored.
                if (response.commonCard > 0)
                {
                    DailyItemsManager.CommonCardForGold.BuyCount++;
                }
                else
                {
                    DailyItemsManager.RareCardForGold.BuyCount++;
                }
                // This reverses the encoding from BuyDailiItem: 20015 % 10000 gives id 15, and
                // 20015 / 10000 gives type 2.
                int id=response.commonCard > 0 ? response.commonCard % 10000 : response.rareCard%10000;
                int type = response.commonCard > 0 ? response.commonCard / 10000 : response.rareCard / 10000;
                // The decoded type is compared with CardType values. A type that matches neither
                // Unit nor Spell adds no card, though the buy counter above was already raised.
                if (type==(int)CardType.Unit)
                {
                    BattleDeckManager.AddUnitCard(id,response.itemCount);
                }
                if (type == (int)CardType.Spell)
                {
                    BattleDeckManager.AddSpellCard(id, response.itemCount);
                }
            }
            // This re-reads prices, counts and affordability colours after the stored resources
            // and buy counters have changed.
            InitDailyItems();
        }
    }
}
