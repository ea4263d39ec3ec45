/*
 * Represents one chest offer in a shop list and handles its purchase. Init takes the generated
 * chest data, looks up the chest type through the game data manager, and fills the bound icon,
 * name, price and level texts. It dims the entry when it is marked empty. OnClick shows the level
 * text as a red message for an empty entry; otherwise it asks for confirmation and then has the
 * ships manager buy the chest type at the shown price.
 */
using EZData;
using IoC;
using UnityEngine;
using ru.albevex.orbix.external.models;
using generated.com.albevex.orbix.messages;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

public class ChestItemContext : Context
{

    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IShipsManager ShipManager { private get; set; }

    readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();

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

    readonly EZData.Property<Color> _privateIconColorProperty = new EZData.Property<Color>();

    public EZData.Property<Color> IconColorProperty
    {
        get
        {
            return this._privateIconColorProperty;
        }
    }

    public Color IconColor
    {
        get
        {
            return this.IconColorProperty.GetValue();
        }

        set
        {
            this.IconColorProperty.SetValue(value);
        }
    }

    readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    public EZData.Property<string> NameProperty
    {
        get
        {
            return this._privateNameProperty;
        }
    }

    public string Name
    {
        get
        {
            return this.NameProperty.GetValue();
        }

        set
        {
            this.NameProperty.SetValue(value);
        }
    }

    readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

    public EZData.Property<int> PriceProperty
    {
        get
        {
            return this._privatePriceProperty;
        }
    }

    public int Price
    {
        get
        {
            return this.PriceProperty.GetValue();
        }

        set
        {
            this.PriceProperty.SetValue(value);
        }
    }

    readonly EZData.Property<string> _privateLvlProperty = new EZData.Property<string>();

    public EZData.Property<string> LvlProperty
    {
        get
        {
            return this._privateLvlProperty;
        }
    }

    public string Lvl
    {
        get
        {
            return this.LvlProperty.GetValue();
        }

        set
        {
            this.LvlProperty.SetValue(value);
        }
    }

    readonly EZData.Property<UnityEngine.Color> _privateLvlColorProperty = new EZData.Property<UnityEngine.Color>();

    public EZData.Property<UnityEngine.Color> LvlColorProperty
    {
        get
        {
            return this._privateLvlColorProperty;
        }
    }

    public UnityEngine.Color LvlColor
    {
        get
        {
            return this.LvlColorProperty.GetValue();
        }

        set
        {
            this.LvlColorProperty.SetValue(value);
        }
    }

    readonly EZData.Property<bool> _privateIsEmptyProperty = new EZData.Property<bool>();

    public EZData.Property<bool> IsEmptyProperty
    {
        get
        {
            return this._privateIsEmptyProperty;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return this.IsEmptyProperty.GetValue();
        }

        set
        {
            this.IsEmptyProperty.SetValue(value);
        }
    }
    /// <summary>
    /// data holds the generated entry and dataChest holds its type. Init sets both, so it must run
    /// before OnClick.
    /// </summary>
    public ChestGenData data;
    public ChestTypeData dataChest;

    public void Init(ChestGenData itemData, bool isEmpty = false)
    {
        this.data = itemData;
        // The chest type comes from GetSpaceship using the entry's ChestType. The result must be
        // non-null, because its prefix and name key are read next.
        dataChest = GameDataManager.GetSpaceship(data.ChestType);
        IsEmpty = isEmpty;
        // The icon key is a fixed prefix plus the type's viewPrefix, the same for empty and
        // available entries.
        Icon = "SmallShipEmpty_" + dataChest.viewPrefix;
        IconColor = Color.white;
        LvlColor = Color.white;
        Lvl = Localization.Get("LevelLbl",true) + " " + data.THLevel;
        // An empty entry shows its icon at 20% opacity and a fixed tint on the level text. Its
        // level label becomes a format string filled with THLevel; for example, THLevel 5 puts 5
        // into the localized placeholder.
        if(IsEmpty)
        {
            Color iconColor = Color.white;
            iconColor.a = 0.2f;
            IconColor = iconColor;
            LvlColor = new Color(0.28235295f, 0.9372549f, 1);
            Lvl = string.Format(Localization.Localize("OpenOnBuildingLvl"), data.THLevel);
        }            


        Name = Localization.Localize(dataChest.nameKey);
        Price = data.GemCost;
    }

    /// <summary>
    /// For an empty entry, Lvl already holds the unlock text set by Init, so it doubles as the
    /// message shown.
    /// </summary>
    public void OnClick()
    {
        if (IsEmpty)
        {
            MainMenuController.Instance.ShowMessageRed(Lvl );
            return;
        }
        string dialogText = string.Format(Localization.Localize("BuyConfromDialog"), Localization.Localize(dataChest.nameKey));
        string titleText = Localization.Localize("BuyConfromDialogTitle");        
        // The purchase runs only from the dialog's confirm callback. It uses the type id and the
        // Price value as it stands when the callback runs.
        MainMenuController.Instance.ShowInfoDialog2(titleText, dialogText, () =>
           {
               ShipManager.TryBuyChest(dataChest.id, Price);
           });
    }
}
