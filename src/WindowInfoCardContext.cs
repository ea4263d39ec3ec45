/*
 * Backs an info-card popup for one of four card kinds (unit, spell, weapon or island) as EZData
 * bindable state. An Init overload stores the item and sets WindowType and Status. It then fills
 * the title, rarity, description, stat rows, upgrade price and one card preview, using helper
 * properties that look up the next or first level through GameDataManager and fall back to the
 * current item. Each stat row pairs a current value with its gain at the next level.
 * OnClickUpgrade then either forwards the stored item to BattleDeckManager or, for a blocked
 * Status, shows a red message through ShowOnClickErrorMsg, and the injected services must be set
 * before any Init call.
 */
using System;
using System.Linq;
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using src.Interfaces;
using UnityEngine;
using src.Windows.BattleDeckSettings;


/// <summary>
/// One instance can be reused across cards. Each Init overwrites what it uses and clears the
/// collections it refills, but values an overload does not touch keep what an earlier call left
/// there.
/// </summary>
public class WindowInfoCardContext : Context
{
    /// <summary>
    /// Sprite names used as the Icon of the stat rows built below; a few rows use literal sprite
    /// names instead.
    /// </summary>
    protected const string ICON_DAMAGE_PER_SECOND_NAME = "Pop_up_info_icon_explosion";
    protected const string ICON_HEAL_ICON_NAME = "pop_up_info_heal_icon";
    protected const string ICON_CLOCK_ICON_NAME = "shop_mini_clocks";
    protected const string ICON_HEART_NAME = "Pop_up_info_icon_heart";
    protected const string ICON_MANA_NAME = "mana_icon_small";
    protected const string ICON_RADIUS = "icon_radius";
    protected const string ICON_AREA_DAMAGE = "icon_area_damage";
    protected const string ICON_AREA_OF_EFFECT = "icon_area_of_effect";
    protected const string ICON_BUILDING_TYPE = "icon_building_type";
    protected const string ICON_DURATION = "icon_duration";
    protected const string ICON_SPEED = "icon_speed";
    protected const string ICON_TARGET = "icon_target";

    /// <summary>
    /// The item shown when WindowType is 1, 2 or 3. The matching Init sets it before any next- or
    /// first-level property reads it, since those properties dereference it.
    /// </summary>
    public SpellData Spell;
    public WeaponData Weapon;
    public IslandData Island;

    /// <summary>
    /// Set by the IoC container through the Inject attribute. The getters are not public, so these
    /// services are read from inside the class; subclasses can also read SectorUIManager.
    /// </summary>
    [IoC.Inject]
    public ISectorUIManager SectorUIManager { protected get; set; }

    [IoC.Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [IoC.Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [IoC.Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }

    [IoC.Inject]
    public IoC.IContainer Container { private get; set; }



    /// <summary>
    /// The unit of a unit card. It is assigned in InitDefault, so nextUnitData and
    /// firstUnitLevelData can only be read after that.
    /// </summary>
    public UnitData Unit { get; set; }

    /// <summary>
    /// Asks GameDataManager for the same type one level up on every read, without caching. When no
    /// such level exists it returns Unit itself, so at max level every next-minus-current
    /// difference is zero. Example: a level 3 unit with no level 4 entry yields Unit.
    /// </summary>
    protected UnitData nextUnitData 
	{ 
		get 
		{ 
			UnitData data = GameDataManager.GetUnit(Unit.TypeID, Unit.Level + 1);
			if(data == null)
				data = Unit;
			return data;
		} 
	}
    /// <summary>
    /// Level-1 data of the same unit type, used for the requirement shown when Status is 6; it
    /// falls back to Unit when level 1 is not found.
    /// </summary>
    protected UnitData firstUnitLevelData
    {
        get
        {
            UnitData data = GameDataManager.GetUnit(Unit.TypeID, 1);
            if (data == null)
                data = Unit;
            return data;
        }
    }

    /// <summary>
    /// Same lookup and fallback as nextUnitData, keyed by Spell's type and level.
    /// AddStringSpellCardIconProperty uses its own local lookups instead of this property.
    /// </summary>
    protected SpellData nextSpellData { 
		get { 
			SpellData data = GameDataManager.GetSpell(Spell.TypeID, Spell.Level + 1);
			if(data == null)
				data = Spell;
			return data;
		} 
	}
    protected SpellData firstSpellLevelData
    {
        get
        {
            SpellData data = GameDataManager.GetSpell(Spell.TypeID, 1);
            if (data == null)
                data = Spell;
            return data;
        }
    }

    /// <summary>
    /// Same level-up lookup for weapons. InitWeaponDefault reads it for the card requirement and
    /// IsValidFUpdate reads it for the price.
    /// </summary>
    public WeaponData nextWeaponData {
		get { 
			WeaponData data = GameDataManager.GetWeapon(Weapon.TypeID, Weapon.Level + 1);
			if(data == null)
				data = Weapon;
			return data;
		} 
	}
    public WeaponData firstWeaponLvlData
    {
        get
        {
            WeaponData data = GameDataManager.GetWeapon(Weapon.TypeID, 1);
            if (data == null)
                data = Weapon;
            return data;
        }
    }

    /// <summary>
    /// Islands are looked up by level alone, with no type id, so every island card compares against
    /// the same level table.
    /// </summary>
    public IslandData nextIslandData
    {
        get
        {
            IslandData data = GameDataManager.GetIsland(Island.Level + 1); 
            if (data == null) 
                data = Island;
            return data;
        }
    }
    public IslandData firstIslandLvlData
    {
        get
        {
            IslandData data = GameDataManager.GetIsland(1);
            if (data == null)
                data = Island;
            return data;
        }
    }

    //---------------------------------------------------------------------
    // StringProperties
    //---------------------------------------------------------------------
    private readonly Collection<StringPropertyContext> _privateStringProperties = new Collection<StringPropertyContext>(false);

    /// <summary>
    /// Exposed only through a getter so bindings keep the same collection; the Init paths clear and
    /// refill it rather than replace it. Only the unit path adds rows here, and the other kinds
    /// leave it empty.
    /// </summary>
    public Collection<StringPropertyContext> StringProperties { get { return _privateStringProperties; } }

    //---------------------------------------------------------------------
    // StringCardIconProperties
    //---------------------------------------------------------------------
    private readonly Collection<StringCardIconPropetryContext> _privateStringCardIconProperties = new Collection<StringCardIconPropetryContext>(false);

    /// <summary>
    /// Stat rows. Each carries a current Value, a next-level AddValue, and an UpdateStatus flag
    /// that is set true only when the stat grows and the caller passed true.
    /// </summary>
    public Collection<StringCardIconPropetryContext> StringCardIconProperties { get { return _privateStringCardIconProperties; } }

    //---------------------------------------------------------------------
    // UnitDescription
    //---------------------------------------------------------------------
    private readonly Property<string> _privateUnitDescriptionProperty = new Property<string>();

    /// <summary>
    /// Each bindable value follows this pattern: a readonly Property object is what bindings attach
    /// to, and the plain property below reads and writes through GetValue and SetValue.
    /// UnitDescription also holds the description of spell, weapon and island cards.
    /// </summary>
    public Property<string> UnitDescriptionProperty
    {
        get { return _privateUnitDescriptionProperty; }
    }

    public string UnitDescription
    {
        set { UnitDescriptionProperty.SetValue(value); }
        get { return UnitDescriptionProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // Title
    //---------------------------------------------------------------------

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        set { TitleProperty.SetValue(value); }
        get { return TitleProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // Icon
    //---------------------------------------------------------------------

    private readonly Property<string> _privateIconProperty = new Property<string>();

    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        set { IconProperty.SetValue(value); }
        get { return IconProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // IconBigBg
    //---------------------------------------------------------------------

    private readonly Property<Texture2D> _privateIconBigProperty = new Property<Texture2D>();

    public Property<Texture2D> IconBigProperty
    {
        get { return _privateIconBigProperty; }
    }

    public Texture2D IconBig
    {
        set { IconBigProperty.SetValue(value); }
        get { return IconBigProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // Status
    //---------------------------------------------------------------------

    private readonly Property<int> _privateStatusProperty = new Property<int>();

    public Property<int> StatusProperty
    {
        get { return _privateStatusProperty; }
    }

    /// <summary>
    /// Upgrade state code passed to Init. A positive code blocks OnClickUpgrade, and
    /// ShowOnClickErrorMsg maps 1 and 3, 2 and 4, and 6 to messages. Code 2 also marks weapon and
    /// island cards as not found, and 5 changes their card-count text.
    /// </summary>
    public int Status
    {
        set { StatusProperty.SetValue(value); }
        get { return StatusProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // UpBtnColor
    //---------------------------------------------------------------------

    private readonly Property<Color> _privateUpBtnColorProperty = new Property<Color>();

    public Property<Color> UpBtnColorProperty
    {
        get { return _privateUpBtnColorProperty; }
    }

    public Color UpBtnColor
    {
        set { UpBtnColorProperty.SetValue(value); }
        get { return UpBtnColorProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // UpBtnSprite
    //---------------------------------------------------------------------

    private readonly Property<string> _privateUpBtnSpriteProperty = new Property<string>();

    public Property<string> UpBtnSpriteProperty
    {
        get { return _privateUpBtnSpriteProperty; }
    }

    /// <summary>
    /// Sprite of the upgrade button, chosen by AddUpdateBtn from Status.
    /// </summary>
    public string UpBtnSprite
    {
        set { UpBtnSpriteProperty.SetValue(value); }
        get { return UpBtnSpriteProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // IsMaxLvl
    //---------------------------------------------------------------------

    private readonly Property<bool> _privateIsMaxLvlProperty = new Property<bool>();

    public Property<bool> IsMaxLvlProperty
    {
        get { return _privateIsMaxLvlProperty; }
    }

    /// <summary>
    /// Set only by the unit Init and only when its status is 0. OnClickUpgrade reads it only for
    /// unit cards.
    /// </summary>
    public bool IsMaxLvl
    {
        set { IsMaxLvlProperty.SetValue(value); }
        get { return IsMaxLvlProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // PriceFirstVal
    //---------------------------------------------------------------------

    public readonly VariableContext<PriceContext> PriceFirstValEzVariableContext = new VariableContext<PriceContext>(null);

    /// <summary>
    /// Backed by a VariableContext that starts with a null value; assigning replaces the bound
    /// PriceContext.
    /// </summary>
    public PriceContext PriceFirstVal
    {
        set { PriceFirstValEzVariableContext.Value = value; }
        get { return PriceFirstValEzVariableContext.Value; }
    }

    //---------------------------------------------------------------------
    // UpgradePriceCol
    //---------------------------------------------------------------------

    private readonly Collection<PriceContext> _privateUpgradePriceCol = new Collection<PriceContext>(false);

    /// <summary>
    /// One PriceContext per resource in the next level's research cost, rebuilt by InitPrice.
    /// </summary>
    public Collection<PriceContext> UpgradePriceCol { get { return _privateUpgradePriceCol; } }

    //---------------------------------------------------------------------
    // UpdateMode
    //---------------------------------------------------------------------

    private readonly Property<bool> _privateUpdateModeProperty = new Property<bool>();

    public Property<bool> UpdateModeProperty
    {
        get { return _privateUpdateModeProperty; }
    }

    /// <summary>
    /// True when Status is 0. The spell and weapon Init pass it on as the flag that lets stat rows
    /// mark their gain.
    /// </summary>
    public bool UpdateMode
    {
        set { UpdateModeProperty.SetValue(value); }
        get { return UpdateModeProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // WindowType
    //---------------------------------------------------------------------

    private readonly Property<int> _privateWindowTypeProperty = new Property<int>();

    public Property<int> WindowTypeProperty
    {
        get { return _privateWindowTypeProperty; }
    }

    /// <summary>
    /// Card kind set by each Init: 0 unit, 1 spell, 2 weapon, 3 island. Other values match no
    /// branch in OnClickUpgrade or ShowOnClickErrorMsg.
    /// </summary>
    public int WindowType
    {
        set { WindowTypeProperty.SetValue(value); }
        get { return WindowTypeProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // CardCount
    //---------------------------------------------------------------------

    private readonly Property<string> _privateCardCountProperty = new Property<string>();

    public Property<string> CardCountProperty
    {
        get { return _privateCardCountProperty; }
    }

    /// <summary>
    /// The owned card count, with "/needed" appended unless Status is 5. Only weapon and island
    /// cards set it.
    /// </summary>
    public string CardCount
    {
        set { CardCountProperty.SetValue(value); }
        get { return CardCountProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // EnoughCard
    //---------------------------------------------------------------------

    private readonly Property<bool> _privateEnoughCardProperty = new Property<bool>();

    public Property<bool> EnoughCardProperty
    {
        get { return _privateEnoughCardProperty; }
    }

    /// <summary>
    /// True when owned cards reach the next level's ResearchCardCount. Only weapon and island cards
    /// set it.
    /// </summary>
    public bool EnoughCard
    {
        set { EnoughCardProperty.SetValue(value); }
        get { return EnoughCardProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // LevelStr
    //---------------------------------------------------------------------

    private readonly Property<string> _privateLevelStrProperty = new Property<string>();

    public Property<string> LevelStrProperty
    {
        get { return _privateLevelStrProperty; }
    }

    /// <summary>
    /// The LevelLbl text, a space, then the level number. Only weapon and island cards set it.
    /// </summary>
    public string LevelStr
    {
        set { LevelStrProperty.SetValue(value); }
        get { return LevelStrProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // IsValidForUpdate
    //---------------------------------------------------------------------

    private readonly Property<bool> _privateIsValidForUpdateProperty = new Property<bool>();

    public Property<bool> IsValidForUpdateProperty
    {
        get { return _privateIsValidForUpdateProperty; }
    }

    /// <summary>
    /// True only when the first resource of the next level's cost gets a white price color and
    /// Status is 0.
    /// </summary>
    public bool IsValidForUpdate
    {
        set { IsValidForUpdateProperty.SetValue(value); }
        get { return IsValidForUpdateProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // NotAvailible
    //---------------------------------------------------------------------

    private readonly Property<string> _privateNotAvailibleProperty = new Property<string>();

    public Property<string> NotAvailibleProperty
    {
        get { return _privateNotAvailibleProperty; }
    }

    /// <summary>
    /// Set to the localized NotFound text when Status is 2. Other statuses leave the previous text
    /// in place.
    /// </summary>
    public string NotAvailible
    {
        set { NotAvailibleProperty.SetValue(value); }
        get { return NotAvailibleProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // IconColor
    //---------------------------------------------------------------------

    private readonly Property<Color> _privateIconColorProperty = new Property<Color>();

    public Property<Color> IconColorProperty
    {
        get { return _privateIconColorProperty; }
    }

    /// <summary>
    /// White or black depending on Status, set only for weapon and island cards, together with
    /// BgColor.
    /// </summary>
    public Color IconColor
    {
        set { IconColorProperty.SetValue(value); }
        get { return IconColorProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // BgColor
    //---------------------------------------------------------------------

    private readonly Property<Color> _privateBgColorProperty = new Property<Color>();

    public Property<Color> BgColorProperty
    {
        get { return _privateBgColorProperty; }
    }

    public Color BgColor
    {
        set { BgColorProperty.SetValue(value); }
        get { return BgColorProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // CardItems
    //---------------------------------------------------------------------

    private readonly Collection<BattleCardItemContext> _privateCardItems = new Collection<BattleCardItemContext>(false);

    /// <summary>
    /// Holds the card preview. Each Init path leaves exactly one BattleCardItemContext here.
    /// </summary>
    public Collection<BattleCardItemContext> CardItems { get { return _privateCardItems; } }

    //---------------------------------------------------------------------
    // RareSprite
    //---------------------------------------------------------------------

    private readonly Property<string> _privateRareSpriteProperty = new Property<string>();

    public Property<string> RareSpriteProperty
    {
        get { return _privateRareSpriteProperty; }
    }

    /// <summary>
    /// Frame sprite chosen by InitRare. A rarity outside 0 to 3 leaves the previous sprite.
    /// </summary>
    public string RareSprite
    {
        set { RareSpriteProperty.SetValue(value); }
        get { return RareSpriteProperty.GetValue(); }
    }

    //---------------------------------------------------------------------
    // RareStr
    //---------------------------------------------------------------------

    private readonly Property<string> _privateRareStrProperty = new Property<string>();

    public Property<string> RareStrProperty
    {
        get { return _privateRareStrProperty; }
    }

    public string RareStr
    {
        set { RareStrProperty.SetValue(value); }
        get { return RareStrProperty.GetValue(); }
    }


    /// <summary>
    /// Order matters here. InitDefault assigns Unit, which nextUnitData reads, and Status must be
    /// set before AddUpdateBtn reads it. The preview item goes through Container.Inject before its
    /// own Init is called.
    /// </summary>
    public void Init(UnitData unitData, int updateStatus)
    {
        CardItems.Clear();
        BattleCardItemContext item = new BattleCardItemContext();
        Container.Inject(item);

        item.Init(unitData, true);
        CardItems.Add(item);

        WindowType = 0;
        UpdateMode = updateStatus == 0;
        Status = updateStatus;
        InitDefault(unitData);
        // nextUnitData falls back to Unit, so it is not null once Unit is set and the price and
        // button are filled. At max level the price shown is the current level's ResearchCost.
        if (nextUnitData != null)
        {
            InitPrice(nextUnitData.ResearchCost);
            AddUpdateBtn();
        }
        AddStringCardIconProperty(updateStatus == 0);

        if (updateStatus == 0)
        {
            // True when the lookup fell back, because the fallback returns the same object that
            // was passed in. For a nonzero status IsMaxLvl keeps its earlier value; with a
            // positive Status, OnClickUpgrade blocks before reading it.
            IsMaxLvl = nextUnitData == unitData;
        }
    }

    /// <summary>
    /// Parses the cost string with ResourceMap.StringToResourceMap and adds one entry per resource,
    /// in the map's order. The icon key is "Icon_Single_" plus the resource key, and the color
    /// comes from AlbevexHelper.GetPriceColor given the amount, the key and the user's stored
    /// resources. Clearing first keeps an earlier card's prices from remaining.
    /// </summary>
    public void InitPrice(string researchCost)
    {
        UpgradePriceCol.Clear();

        var priceMap = ResourceMap.StringToResourceMap(researchCost);
        foreach (var priceItem in priceMap)
        {
            UpgradePriceCol.Add(new PriceContext()
            {
                Icon = IconKeyMap.Format("Icon_Single_{0}", priceItem.Key),
                Value = priceItem.Value,
                ColorPrice = AlbevexHelper.GetPriceColor(priceItem.Value, priceItem.Key, UserProfileManager.GetStored())
            });
        }
    }

    /// <summary>
    /// Status 0 gets the green sprite; every other code, including 5 and negative values, gets the
    /// other one.
    /// </summary>
    void AddUpdateBtn()
    {
        if (Status == 0)
            UpBtnSprite = "green";
        else
            UpBtnSprite = "Button_Buy_BW";
    }


    /// <summary>
    /// Unit is assigned first because InitRare's argument and AddStringPropertys read it.
    /// StringProperties is cleared before refilling so rows from a previous card do not accumulate.
    /// </summary>
    void InitDefault(UnitData unitData)
    {
        Unit = unitData;
        InitRare(Unit.RareCard);
        UnitDescription = Localization.Localize(unitData.DescriptionKey);
        Title = Localization.Localize(Unit.NameKey);
        Icon = unitData.Icon;
        StringProperties.Clear();
        AddStringPropertys();
    }

    /// <summary>
    /// RareStr uses the key "RareCard" plus the number, so rarity 2 looks up "RareCard2". The
    /// switch covers only 0 to 3.
    /// </summary>
    void InitRare(int rare)
    {
        RareStr = Localization.Get("RareCard" + rare);
        switch (rare)
        {
            case 0: RareSprite = "CardRarityFrameGrey"; break;
            case 1: RareSprite = "CardRarityFrameBlue"; break;
            case 2: RareSprite = "CardRarityFrameViolet"; break;
            case 3: RareSprite = "CardRarityFrameOrange"; break;
        }
    }


    /// <summary>
    /// unitName is an empty string passed to each Format call, so a {0} in a localized label
    /// becomes empty text. Every AddValue is next minus current, which is zero at max level because
    /// nextUnitData then returns Unit.
    /// </summary>
    void AddStringCardIconProperty(bool updateStatus)
    {
        StringCardIconProperties.Clear();
        string unitName = string.Empty;

        // Example: MaxHP 100 now and 120 next gives Value "100", AddValue "20", and UpdateStatus
        // equal to the passed flag. With no gain the flag is forced false.
        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_HEART_NAME,
            Name = string.Format(Localization.Localize("HitpointsDescUI"), unitName),
            Value = Unit.MaxHP.ToString(),
            AddValue = (nextUnitData.MaxHP - Unit.MaxHP).ToString(),
            UpdateStatus = nextUnitData.MaxHP - Unit.MaxHP > 0 ? updateStatus : false
        });

        // TypeID 7 shows a healing row in place of damage per second. Math.Abs prints both the
        // amount and the change without a sign, so the flag is set whenever the damage changes in
        // either direction.
        if (Unit.TypeID == 7)
        {
            StringCardIconProperties.Add(new StringCardIconPropetryContext()
            {
                Icon = ICON_HEAL_ICON_NAME,
                Name = string.Format(Localization.Localize("SpellHealingLbl"), unitName),
                Value = Math.Abs(Unit.WeaponData.AttackDamage).ToString(),
                AddValue = Math.Abs(nextUnitData.WeaponData.AttackDamage - Unit.WeaponData.AttackDamage).ToString(),
                UpdateStatus = Math.Abs(nextUnitData.WeaponData.AttackDamage - Unit.WeaponData.AttackDamage) > 0 ? updateStatus : false
            });
        }
        else
        {
            // Value is damage divided by attack speed, rounded to one decimal; the division
            // happens in the operand types before the cast to double. Example: damage 30 at speed
            // 2 gives 15, and a next level of 40 at speed 2 gives 20, so AddValue is 5. The gain
            // flag looks only at damage, not speed.
            StringCardIconProperties.Add(new StringCardIconPropetryContext()
            {
                Icon = ICON_DAMAGE_PER_SECOND_NAME,
                Name = string.Format(Localization.Localize("DamagePerSecondWI"), unitName),
                Value = Math.Round((double)(Unit.WeaponData.AttackDamage / Unit.WeaponData.AttackSpeed), 1).ToString(),
				AddValue = Math.Round((double)(nextUnitData.WeaponData.AttackDamage / nextUnitData.WeaponData.AttackSpeed - Unit.WeaponData.AttackDamage / Unit.WeaponData.AttackSpeed), 1).ToString(),
                UpdateStatus = nextUnitData.WeaponData.AttackDamage - Unit.WeaponData.AttackDamage > 0 ? updateStatus : false
            });
        }

        // The range and group-count rows set no UpdateStatus in their initialisers.
        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_RADIUS,
            Name = Localization.Localize("AttackRangeWI"),
            Value = Unit.WeaponData.AttackRange.ToString(),
            AddValue = (nextUnitData.WeaponData.AttackRange - Unit.WeaponData.AttackRange).ToString()
        });

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = "Numbers",
            Name = Localization.Localize("UnitInfoCount"),
            Value = Unit.DefoltGroupCount.ToString(),
            AddValue = (nextUnitData.DefoltGroupCount - Unit.DefoltGroupCount).ToString()
        });

        // Tags is a comma-separated list. Each piece is localized with the "UnitTag" prefix and
        // the results are joined with ", ", so "A,B" becomes the text for UnitTagA, a comma and
        // space, then the text for UnitTagB. Pieces are not trimmed, and an empty Tags still
        // yields one lookup of "UnitTag".
        string tags = string.Empty;
        string[] tagStr = Unit.Tags.Split(',');
        for (int i = 0; i < tagStr.Count(); i++)
        {
            if (tags != string.Empty) tags += ", ";
            tags += Localization.Localize("UnitTag" + tagStr[i]);
        }

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = "TypeIcon",
            Name = string.Format(Localization.Localize("UnitInfoType"), unitName),
            Value = tags,
            AddValue = string.Empty
        });
    }

    /// <summary>
    /// Fills the text rows for unit cards. For the priority target, a multiplier of exactly 1 shows
    /// only the target name; otherwise the damage note is formatted with the multiplier and
    /// appended after a space. The damage-type label switches to the heal label when HealsPerAttack
    /// is above 0.
    /// </summary>
    void AddStringPropertys()
    {
        AddStringProperty(Localization.Localize("UnitInfoPriorityTarget"), Unit.PriorityTargetDamageMultiplier == 1 ? Localization.Localize(Unit.PriorityTargetKey) : Localization.Localize(Unit.PriorityTargetKey) + " " + string.Format(Localization.Localize("PriorityTargetDamageNote"), Unit.PriorityTargetDamageMultiplier));
        AddStringProperty(Localization.Localize(Unit.HealsPerAttack <= 0 ? "UnitInfoDamageType" : "UnitInfoHealType"), Localization.Localize(Unit.DamageTypeKey));
        AddStringProperty(Localization.Localize("UnitInfoMovementSpeed"), Unit.MovementSpeed.ToString());
        AddStringProperty(Localization.Localize("UnitInfoFallingSpeed"), Unit.FallingSpeed.ToString());
    }

    void AddStringProperty(string name, string value)
    {
        StringProperties.Add(new StringPropertyContext()
        {
            Name = name,
            Value = value
        });
    }

    /// <summary>
    /// Casts to float so the ratio is not cut by integer division: NormValue(200, 50) gives 0.25. A
    /// zero maxVal follows float rules and gives infinity or NaN instead of throwing.
    /// </summary>
    float NormValue(int maxVal, int currentVal)
    {
        return NormValue((float)maxVal, (float)currentVal);
    }

    float NormValue(float maxVal, float currentVal)
    {
        return currentVal / maxVal;
    }

    /// <summary>
    /// Any block status, or max level on a unit card, shows the reason instead of upgrading.
    /// WindowType selects which card is sent to the manager.
    /// </summary>
    public void OnClickUpgrade()
    {
        // The block check runs before any dispatch. A negative Status is not caught here and goes
        // on to the switch.
        if (Status > 0 || (WindowType == 0 && IsMaxLvl))
        {
            ShowOnClickErrorMsg();
            return;
        }

        // There is no default branch, so a WindowType outside 0 to 3 makes the click do nothing.
        switch (WindowType)
        {
            case 0:
                {
                    BattleDeckManager.TryUpgradeUnit(Unit);
                    break;
                }
            case 1:
                {
                    BattleDeckManager.TryUpgradeSpell(Spell);
                    break;
                }
            case 2:
                {
                    BattleDeckManager.TryUpgradeWeapon(Weapon);
                    break;
                }
            case 3:
                {
                    BattleDeckManager.TryUpgradeIsland(Island);
                    break;
                }
        }

    }

    /// <summary>
    /// Picks the message group from Status, then the card kind from WindowType. Codes 1 and 3 name
    /// the researcher level the next level needs, and 2 and 4 name the next level's card
    /// requirement. Code 6 uses the first level's researcher level with a message key per kind, and
    /// any other code, such as 5, only logs an error with the code.
    /// </summary>
    public void ShowOnClickErrorMsg()
    {
        if (Status == 1 || Status == 3)
        {
            switch (WindowType)
            {
                case 0:
                    {
                        MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("THLevelToUpgradeUnitMessage"), nextUnitData.ResearcherLevel));
                        break;
                    }
                case 1:
                    {
                        MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("ThLevelToUpgradeSpellMessage"), nextSpellData.ResearcherLevel));
                        break;
                    }
                case 2:
                    {
                        MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("ThLevelToUpgradeWeaponMessage"), nextWeaponData.ResearcherLevel));
                        break;
                    }
                case 3:
                    {
                        MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("ThLevelToUpgradeIslandMessage"), nextIslandData.ResearcherLevel));
                        break;
                    }
            }
        }
        else if (Status == 2 || Status == 4)
        {
            // Stays 0 when WindowType matches no case, and the message is then shown with 0.
            int researchCardCount = 0;
            switch (WindowType)
            {
                case 0:
                    researchCardCount = nextUnitData.ResearchCardCount;
                    break;
                case 1:
                    researchCardCount = nextSpellData.ResearchCardCount;
                    break;
                case 2:
                    researchCardCount = nextWeaponData.ResearchCardCount;
                    break;
                case 3:
                    researchCardCount = nextIslandData.ResearchCardCount;
                    break;
            }
            MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("EnoughCards"), researchCardCount));
        }
        else if (Status == 6)
        {
            switch (WindowType)
            {
                case 0:
                    // Uses level 1 here, not the next level, for the required researcher level.
                    MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("CardItemsBarrackUpdateBlock"), firstUnitLevelData.ResearcherLevel));
                    break;
                case 1:
                    MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("CardItemsAlchimestUpdateBlock"), firstSpellLevelData.ResearcherLevel));
                    break;
                case 2:
                    MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("CardItemsArmoryUpdateBlock"), firstWeaponLvlData.ResearcherLevel));
                    break;
                case 3:
                    MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("CardItemsArmoryUpdateBlock"), firstIslandLvlData.ResearcherLevel));
                    break;
            }
        }
        else
            Debug.LogError("Необрабатываемый статус ошибки:" + Status);
    }

    /// <summary>
    /// Status is set before UpdateMode because UpdateMode is derived from it, and Spell is set
    /// before InitSpellDefault and the stat rows read it. Unlike the unit path, IsMaxLvl is not
    /// changed.
    /// </summary>
    public void Init(SpellData spellData, int updateStatus)
    {
        CardItems.Clear();
        BattleCardItemContext item = new BattleCardItemContext();
        Container.Inject(item);

        item.Init(spellData, true);
        CardItems.Add(item);

        WindowType = 1;
        Status = updateStatus;
        UpdateMode = Status == 0;
        Spell = spellData;
        InitSpellDefault();
        AddStringSpellCardIconProperty(UpdateMode);

        // At max level the fallback makes this show the current level's research cost.
        if (nextSpellData != null)
        {
            InitPrice(nextSpellData.ResearchCost);
            AddUpdateBtn();
        }
    }

    /// <summary>
    /// Clears StringProperties without adding rows, so spell cards show no text rows.
    /// </summary>
    void InitSpellDefault()
    {
        InitRare(Spell.RareCard);
        UnitDescription = Localization.Localize(Spell.DescriptionKey);
        Title = Localization.Localize(Spell.NameKey);
        Icon = Spell.Icon;
        StringProperties.Clear();
    }

    /// <summary>
    /// Uses its own lookups, GetLastLevelSpellData and GetNextLevelSpellData, and the local
    /// nextSpellData hides the property of the same name. Each case adds the rows for its
    /// SpellType, so a type with no case leaves the list empty.
    /// </summary>
    void AddStringSpellCardIconProperty(bool isUpadte)
    {
        StringCardIconProperties.Clear();
        string spellName = string.Empty;
        SpellData currentSpellData = Spell;
        SpellData lastSpellData = GameDataManager.GetLastLevelSpellData(Spell);
        SpellData nextSpellData = GameDataManager.GetNextLevelSpellData(Spell);
        SpellType type = (SpellType)Spell.TypeID;

        // At the last level the next data is replaced by the last-level entry, which has the same
        // level, so the gains compare two entries of that level.
        if (lastSpellData.Level == Spell.Level)
        {
            nextSpellData = lastSpellData;
        }
        switch (type)
        {
            case SpellType.Lightning:
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DAMAGE_PER_SECOND_NAME,
                    Name = string.Format(Localization.Localize("InfoDamageLabel"), spellName),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });


                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_TARGET,
                    Name = string.Format(Localization.Localize("UnitInfoDamageType"), spellName),
                    Value = Localization.Localize("SingleDamageName"),
                    AddValue = spellName,
                    UpdateStatus = false
                });
                break;
            case SpellType.Heal:

                // Healing shown is Float2 times Float4, rounded to two decimals: Float2 10 and
                // Float4 5 give 50. The gain flag checks only Float2, so a rise in Float4 alone
                // does not mark the row.
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_HEAL_ICON_NAME,
                    Name = string.Format(Localization.Localize("SpellHealingLbl"), spellName),
                    Value = Math.Round((double)(currentSpellData.Float2 * currentSpellData.Float4), 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 * nextSpellData.Float4 - currentSpellData.Float2 * currentSpellData.Float4), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });


                // The localized "Sek" suffix goes on the current value only; AddValue is the bare
                // difference.
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_CLOCK_ICON_NAME,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = Math.Round((double)currentSpellData.Float3, 2).ToString() + Localization.Localize("Sek"),
                    AddValue = Math.Round((double)(nextSpellData.Float3 - currentSpellData.Float3), 2).ToString(),
                    UpdateStatus = nextSpellData.Float3 - currentSpellData.Float3 > 0 ? isUpadte : false
                });


                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = Localization.Localize("RangeOfAction"),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });
               
                break;
            case SpellType.Target:
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_CLOCK_ICON_NAME,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString() + Localization.Localize("Sek"),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });
                break;
            case SpellType.Bait:
                // Float2 is read as a unit type id, and that unit is looked up at the spell's
                // level for both the current and next data. GetUnit returning null would make the
                // MaxHP reads below throw.
                UnitData currentUnitData = GameDataManager.GetUnit((int)currentSpellData.Float2, currentSpellData.Level);
                UnitData nextUnitData = GameDataManager.GetUnit((int)nextSpellData.Float2, nextSpellData.Level);

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_HEART_NAME,
                    Name = Localization.Localize("HitpointsInfoCard"),
                    Value = currentUnitData.MaxHP.ToString(),
                    AddValue = (nextUnitData.MaxHP - currentUnitData.MaxHP).ToString(),
                    UpdateStatus = nextUnitData.MaxHP - currentUnitData.MaxHP > 0 ? isUpadte : false
                });

                break;
            case SpellType.Fog:
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = Localization.Localize("RangeOfAction"),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DURATION,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });

                break;
            case SpellType.Speed:
                // Float2 is shown as the speed change and, further down, Float3 as the duration.
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_SPEED,
                    Name = Localization.Localize("InfoCardSpeedUp"),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = Localization.Localize("RangeOfAction"),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DURATION,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = Math.Round((double)currentSpellData.Float3, 2).ToString() + Localization.Localize("Sek"),
                    AddValue = Math.Round((double)(nextSpellData.Float3 - currentSpellData.Float3), 2).ToString(),
                    UpdateStatus = nextSpellData.Float3 - currentSpellData.Float3 > 0 ? isUpadte : false
                });

                break;
            case SpellType.Portal:

                // Float2 is printed here without rounding, so it shows every digit ToString
                // produces.
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DURATION,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = currentSpellData.Float2.ToString() + Localization.Localize("Sek"),
                    AddValue = (nextSpellData.Float2 - currentSpellData.Float2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });
                break;
            case SpellType.Meteor:
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = Localization.Localize("RangeOfAction"),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DAMAGE_PER_SECOND_NAME,
                    Name = string.Format(Localization.Localize("InfoDamageLabel"), spellName),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });


                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_DAMAGE,
                    Name = string.Format(Localization.Localize("UnitInfoDamageType"), spellName),
                    Value = Localization.Localize("SplashDamageName"),
                    AddValue = spellName,
                    UpdateStatus = false
                });
                break;
            case SpellType.Toxic:
                // Shows Float2 divided by Float3, times 100, as a percent: Float2 5 and Float3 10
                // give "50%", and a next level with Float2 6 gives AddValue "10%". The gain flag
                // checks only Float2.
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DAMAGE_PER_SECOND_NAME,
                    Name = string.Format(Localization.Localize("DamagePerSecondWI"), spellName),
                    Value = Math.Round((double)(100.0f * currentSpellData.Float2 / currentSpellData.Float3), 2).ToString() + "%",
                    AddValue = Math.Round((double)(100.0f * (nextSpellData.Float2 / nextSpellData.Float3 - currentSpellData.Float2 / currentSpellData.Float3)), 2).ToString() + "%",
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DURATION,
                    Name = Localization.Localize("SpellDurationLbl"),
                    Value = currentSpellData.Float3.ToString() + Localization.Localize("Sek"),
                    AddValue = (nextSpellData.Float3 - currentSpellData.Float3).ToString(),
                    UpdateStatus = nextSpellData.Float3 - currentSpellData.Float3 > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = string.Format(Localization.Localize("RangeOfAction"), spellName),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_DAMAGE,
                    Name = string.Format(Localization.Localize("UnitInfoDamageType"), spellName),
                    Value = Localization.Localize("SplashDamageName"),
                    AddValue = spellName,
                    UpdateStatus = false
                });
                break;
            case SpellType.Cloud:
                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_OF_EFFECT,
                    Name = string.Format(Localization.Localize("RangeOfAction"), spellName),
                    Value = Math.Round((double)currentSpellData.Range, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Range - currentSpellData.Range), 2).ToString(),
                    UpdateStatus = nextSpellData.Range - currentSpellData.Range > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_DAMAGE_PER_SECOND_NAME,
                    Name = string.Format(Localization.Localize("InfoDamageLabel"), spellName),
                    Value = Math.Round((double)currentSpellData.Float2, 2).ToString(),
                    AddValue = Math.Round((double)(nextSpellData.Float2 - currentSpellData.Float2), 2).ToString(),
                    UpdateStatus = nextSpellData.Float2 - currentSpellData.Float2 > 0 ? isUpadte : false
                });

                StringCardIconProperties.Add(new StringCardIconPropetryContext()
                {
                    Icon = ICON_AREA_DAMAGE,
                    Name = string.Format(Localization.Localize("UnitInfoDamageType"), spellName),
                    Value = Localization.Localize("SplashDamageName"),
                    AddValue = spellName,
                    UpdateStatus = false
                });
                break;
        }

    }

    /// <summary>
    /// Status and Weapon are set before InitWeaponDefault, which reads both. The preview is rebuilt
    /// at the end, after InitWeaponDefault has cleared CardItems, so one item remains.
    /// </summary>
    public void Init(WeaponData weaponData, int updateStatus)
    {
        WindowType = 2;
        Status = updateStatus;
        UpdateMode = Status == 0;
        Weapon = weaponData;
        InitWeaponDefault();
        AddStringWeaponCardIconProperty(UpdateMode);

        if (nextWeaponData != null)
        {
            InitPrice(nextWeaponData.ResearchCost);
            AddUpdateBtn();
        }

        CardItems.Clear();
        BattleCardItemContext item = new BattleCardItemContext();
        Container.Inject(item);

        item.Init(Weapon, true);
        CardItems.Add(item);
    }

    void InitWeaponDefault()
    {
        InitRare(Weapon.RareCard);
        // At max level nextWeaponData falls back to Weapon, so the comparison is against the
        // current level's ResearchCardCount.
        EnoughCard = BattleDeckManager.GetWeaponCardCount(Weapon.TypeID) >= nextWeaponData.ResearchCardCount;
        LevelStr = Localization.Get("LevelLbl") + " " + Weapon.Level;
        // Example: 7 owned and 10 needed gives "7/10"; with Status 5 only "7" is shown.
        CardCount = Status == 5 ? BattleDeckManager.GetWeaponCardCount(Weapon.TypeID).ToString() : BattleDeckManager.GetWeaponCardCount(Weapon.TypeID) + "/" + nextWeaponData.ResearchCardCount;
        IsValidForUpdate = IsValidFUpdate();

        // Status 2 sets the background and icon to black and sets the not-found text. Other
        // statuses restore white but leave NotAvailible as it was.
        if (Status == 2)
        {
            NotAvailible = Localization.Get("NotFound");
            BgColor = Color.black;
            IconColor = Color.black;
        }   
        else
        {
            BgColor = Color.white;
            IconColor = Color.white;
        }
        UnitDescription = Localization.Localize(Weapon.DescriptionKey);
        Title = Localization.Localize(Weapon.NameKey);
        Icon = Weapon.Icon;
        StringProperties.Clear();
        CardItems.Clear();
        BattleCardItemContext item = new BattleCardItemContext();
        Container.Inject(item);

        item.Init(Weapon, true);
    }

    /// <summary>
    /// Only the first resource of the cost is checked. If the parsed map is empty, LINQ's First
    /// throws InvalidOperationException.
    /// </summary>
    bool IsValidFUpdate()
    {
        var priceMap = ResourceMap.StringToResourceMap(nextWeaponData.ResearchCost);
        var priceItem = priceMap.First();
        var priceColor = AlbevexHelper.GetPriceColor(priceItem.Value, priceItem.Key, UserProfileManager.GetStored());
        return Color.white == priceColor && Status == 0;
    }

    /// <summary>
    /// The damage row shows raw AttackDamage, not divided by speed. The range, splash, target and
    /// building rows set no gain flag, and the splash row shows the localized ZeroProperty text
    /// when SplashRadius is 0 or less.
    /// </summary>
    void AddStringWeaponCardIconProperty(bool updateStatus)
    {
        StringCardIconProperties.Clear();
        string weaponName = string.Empty;

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_DAMAGE_PER_SECOND_NAME,
            Name = string.Format(Localization.Localize("DamagePerSecondWI"), weaponName),
            Value = Weapon.AttackDamage.ToString(),
            AddValue = (nextWeaponData.AttackDamage - Weapon.AttackDamage).ToString(),
            UpdateStatus = nextWeaponData.AttackDamage - Weapon.AttackDamage > 0 ? updateStatus : false
        });

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_RADIUS,
            Name = Localization.Localize("AttackRangeWI"),
            Value = Weapon.AttackRange.ToString(),
            AddValue = (nextWeaponData.AttackRange - Weapon.AttackRange).ToString()
        });

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_AREA_DAMAGE,
            Name = Localization.Localize("SplashRangeWI"),
            Value = Weapon.SplashRadius > 0 ? Weapon.SplashRadius.ToString() : Localization.Localize("ZeroProperty")
        });

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_TARGET,
            Name = Localization.Localize("TargetsWI"),
            Value = Localization.Localize(Weapon.TargetTypes)
        });

        // Looks up the defence building tied to this weapon type and shows its localized name.
        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_BUILDING_TYPE,
            Name = Localization.Localize("BuildingType") + ":",
            Value = Localization.Localize(GameDataManager.GetDefenseBuildingOfWeaponId(Weapon.TypeID).NameKey)
        });
    }

    /// <summary>
    /// This Init does not touch CardItems itself; InitIslandDefault clears the collection and adds
    /// the preview.
    /// </summary>
    public void Init(IslandData islandData, int updateStatus)
    {
        WindowType = 3;
        Status = updateStatus;
        UpdateMode = Status == 0;
        Island = islandData;
        InitIslandDefault();
        AddStringIslandCardIconProperty(updateStatus == 0);

        if (nextIslandData != null)
        {
            InitPrice(nextIslandData.ResearchCost);
            AddUpdateBtn();
        }
    }

    void InitIslandDefault()
    {
        InitRare(Island.RareCard);
        // Island card counts come from GetIslandCardCount with no type id, so all island cards
        // share one count.
        EnoughCard = BattleDeckManager.GetIslandCardCount() >= nextIslandData.ResearchCardCount;
        LevelStr = Localization.Get("LevelLbl") + " " + Island.Level;
        CardCount = Status == 5 ? BattleDeckManager.GetIslandCardCount().ToString() : BattleDeckManager.GetIslandCardCount() + "/" + nextIslandData.ResearchCardCount;
        IsValidForUpdate = IsIslandValidFUpdate();
        if (Status == 2)
        {
            NotAvailible = Localization.Get("NotFound");
            BgColor = Color.black;
            IconColor = Color.black;
        }   
        else
        {
            BgColor = Color.white;
            IconColor = Color.white;
        }
        UnitDescription = Localization.Localize(Island.DescriptionKey);
        Title = Localization.Localize(Island.NameKey);
        Icon = Island.Icon;
        StringProperties.Clear();
        CardItems.Clear();
        BattleCardItemContext item = new BattleCardItemContext();
        Container.Inject(item);

        item.Init(Island, true);
        CardItems.Add(item);
    }

    /// <summary>
    /// Same rule as IsValidFUpdate, applied to the next island level's cost.
    /// </summary>
    bool IsIslandValidFUpdate()
    {
        var priceMap = ResourceMap.StringToResourceMap(nextIslandData.ResearchCost);
        var priceItem = priceMap.First();
        var priceColor = AlbevexHelper.GetPriceColor(priceItem.Value, priceItem.Key, UserProfileManager.GetStored());
        return Color.white == priceColor && Status == 0;
    }

    /// <summary>
    /// Islands show a single hit-point row, with the same gain rule as the unit HP row.
    /// </summary>
    void AddStringIslandCardIconProperty(bool updateStatus)
    {
        StringCardIconProperties.Clear();
        string islandName = string.Empty;

        StringCardIconProperties.Add(new StringCardIconPropetryContext()
        {
            Icon = ICON_HEART_NAME,
            Name = string.Format(Localization.Localize("HitpointsDescUI"), islandName),
            Value = Island.MaxHP.ToString(),
            AddValue = (nextIslandData.MaxHP - Island.MaxHP).ToString(),
            UpdateStatus = nextIslandData.MaxHP - Island.MaxHP > 0 ? updateStatus : false
        });
        
    }
}
