/*
 * Data-binding context for a spell info window. Each public value reads and writes an EZData
 * property, so bound widgets follow its changes. Init stores the spell's level data and fills
 * title, description and icon from it. When the spell may be upgraded, Init also builds one price
 * entry from the next level's research cost and picks the upgrade button sprite. GameDataManager
 * and UserProfileManager must be injected before an upgrade Init, since nextLvlData and the price
 * colour use them.
 */
using System.Collections.Generic;
using System.Linq;

public class WindowInfoSpellContext : EZData.Context
{
    protected const string ICON_DAMAGE_PER_SECOND_NAME = "Pop_up_info_icon_explosion";
    protected const string ICON_HEAL_ICON_NAME = "pop_up_info_heal_icon";
    protected const string ICON_CLOCK_ICON_NAME = "Pop_up_upgrade_clock";
    protected const string ICON_HEART_NAME = "Pop_up_info_icon_heart";
    protected const string ICON_MANA_NAME = "mana_icon_small";

    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsValidForUpdateProperty = new EZData.Property<bool>();
    private readonly EZData.Property<int> _privatePriceValueProperty = new EZData.Property<int>();

    /// <summary>
    /// Holds one PriceContext, null until Price is assigned.
    /// </summary>
    public readonly EZData.VariableContext<PriceContext> PriceEzVariableContext = new EZData.VariableContext<PriceContext>(null);

    private readonly EZData.Collection<PriceContext> _privateUpgradePriceCol = new EZData.Collection<PriceContext>(false);
    private readonly EZData.Property<int> _privateStatusProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateUpBtnSpriteProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsMaxLvlProperty = new EZData.Property<bool>();

    [IoC.Inject]
    public ru.albevex.orbix.world.common.IGameDataManager GameDataManager { protected get; set; }

    [IoC.Inject]
    public ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager { private get; set; }

    public ru.albevex.orbix.external.models.SpellData currentLvlData { protected set; get; }

    /// <summary>
    /// Asks GameDataManager for the same spell one level higher. When GetSpell returns null, it
    /// falls back to the current level, so the price then shows the current level's research cost.
    /// It reads currentLvlData, so it works only after Init.
    /// </summary>
    public ru.albevex.orbix.external.models.SpellData nextLvlData
    {
        get
        {
            ru.albevex.orbix.external.models.SpellData next = GameDataManager.GetSpell(currentLvlData.TypeID, currentLvlData.Level + 1);
            if (null == next)
            {
                next = currentLvlData;
            }
            return next;
        }
    }

    /// <summary>
    /// Level 1 of the same spell type, or the current data when GetSpell has no level 1 entry.
    /// </summary>
    public ru.albevex.orbix.external.models.SpellData firstLvlData
    {
        get
        {
            ru.albevex.orbix.external.models.SpellData current = GameDataManager.GetSpell(currentLvlData.TypeID, 1);
            if (null == current)
            {
                current = currentLvlData;
            }
            return current;
        }
    }

    public EZData.Property<string> IconProperty
    {
        get
        {
            return this._privateIconProperty;
        }
    }

    public string Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return this._privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return this.DescriptionProperty.GetValue();
        }
        set
        {
            this.DescriptionProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsValidForUpdateProperty
    {
        get
        {
            return this._privateIsValidForUpdateProperty;
        }
    }

    public bool IsValidForUpdate
    {
        get
        {
            return this.IsValidForUpdateProperty.GetValue();
        }
        set
        {
            this.IsValidForUpdateProperty.SetValue(value);
        }
    }

    public EZData.Property<int> PriceValueProperty
    {
        get
        {
            return this._privatePriceValueProperty;
        }
    }

    public int PriceValue
    {
        get
        {
            return this.PriceValueProperty.GetValue();
        }
        set
        {
            this.PriceValueProperty.SetValue(value);
        }
    }

    public PriceContext Price
    {
        get
        {
            return this.PriceEzVariableContext.Value;
        }
        set
        {
            this.PriceEzVariableContext.Value = value;
        }
    }

    public EZData.Collection<PriceContext> UpgradePriceCol
    {
        get
        {
            return this._privateUpgradePriceCol;
        }
    }

    public EZData.Property<int> StatusProperty
    {
        get
        {
            return this._privateStatusProperty;
        }
    }

    public int Status
    {
        get
        {
            return this.StatusProperty.GetValue();
        }
        set
        {
            this.StatusProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UpBtnSpriteProperty
    {
        get
        {
            return this._privateUpBtnSpriteProperty;
        }
    }

    public string UpBtnSprite
    {
        get
        {
            return this.UpBtnSpriteProperty.GetValue();
        }
        set
        {
            this.UpBtnSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsMaxLvlProperty
    {
        get
        {
            return this._privateIsMaxLvlProperty;
        }
    }

    public bool IsMaxLvl
    {
        get
        {
            return this.IsMaxLvlProperty.GetValue();
        }
        set
        {
            this.IsMaxLvlProperty.SetValue(value);
        }
    }

    public void Init(ru.albevex.orbix.external.models.SpellData data, bool isValidForUpdate = false)
    {
        // currentLvlData must be set first, because InitDefault and the price code read it,
        // directly or through nextLvlData. Without the update flag, no price entry is built and
        // UpgradePriceCol keeps whatever it held.
        this.currentLvlData = data;
        IsValidForUpdate = isValidForUpdate;
        InitDefault();
        if (IsValidForUpdate)
        {
            AddUpdateBtn();
        }
    }

    void InitPrice()
    {
        // Only the first entry of the parsed cost map is used, in the map's enumeration order, so
        // a cost naming several resources shows one of them. An empty cost makes LINQ First throw
        // InvalidOperationException. The colour turns red when the player's stored amount is below
        // the cost.
        ru.albevex.orbix.world.common.ResourceMap researchCost = ru.albevex.orbix.world.common.ResourceMap.StringToResourceMap(nextLvlData.ResearchCost);
        KeyValuePair<ru.albevex.orbix.world.common.ResourceType, int> first = researchCost.First();

        UnityEngine.Debug.Log("IsValidForUpdate");
        UpgradePriceCol.Clear();
        UpgradePriceCol.Add(new PriceContext()
        {
            Icon = IconKeyMap.Format("Icon_Single_{0}", first.Key),
            Value = first.Value,
            ColorPrice = AlbevexHelper.GetPriceColor(first.Value, first.Key, UserProfileManager.GetStored())
        });

        // Mirrors the same amount as a separate int property.
        PriceValue = first.Value; 
    }

    void AddUpdateBtn()
    {
        // InitPrice runs both before and after the sprite choice; it clears UpgradePriceCol
        // first, so the collection ends with one entry.
        InitPrice();
        // Nothing in this class sets Status or IsMaxLvl, so the sprite follows whatever callers
        // set before Init. With the defaults of 0 and false, the result is "green".
        if (Status > 0 || IsMaxLvl)
            UpBtnSprite = "Button_Buy_BW";
        else
            UpBtnSprite = "green";
        InitPrice();
    }

    void InitDefault()
    {

        // The title pattern is the localized "SpellInfoWindowCaption", the same string as
        // LocalizationKeyMap.SPELL_INFO_WINDOW_CAPTION, with {0} the localized spell name and {1}
        // the level.
        this.Description = Localization.Localize(this.currentLvlData.DescriptionKey);
        this.Title = string.Format(Localization.Localize("SpellInfoWindowCaption"), Localization.Localize(this.currentLvlData.NameKey), this.currentLvlData.Level);
        this.Icon = this.currentLvlData.Icon;

    }
}
