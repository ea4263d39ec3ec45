/*
 * Shows one purchasable gem pack through bindable name, icon, price and count properties. Init
 * copies these from a TreasureData and keeps that data for OnClick, so Init has to run first.
 * OnClick asks the player to confirm, and only the confirm callback passes the same data to the
 * shop.
 */
using EZData;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

public class TreasureItemContext : Context
{

    /// <summary>
    /// Set by Init and read again by OnClick when the purchase is confirmed.
    /// </summary>
    protected TreasureData data;

    [Inject]
    public IPlatformDependent PlatformDependent { private get; set; }

    #region Name

    readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty { get { return _privateNameProperty; } }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    #endregion // Name

    #region Icon
    readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty { get { return _privateIconProperty; } }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }
    #endregion // Icon

    #region Price   
    readonly Property<string> _privatePriceProperty = new Property<string>();
    public Property<string> PriceProperty { get { return _privatePriceProperty; } }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }
    #endregion // Price  

    #region Count
    readonly Property<int> _privateCountProperty = new Property<int>();
    public Property<int> CountProperty { get { return _privateCountProperty; } }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }
    #endregion; // Count

    internal void Init(TreasureData treasureData)
    {
        data = treasureData;
        Name = Localization.Localize(data.NameKey);
        Icon = data.Icon;
        // The billing lookup's localized price string is preferred. Any exception it throws is
        // swallowed and the dollar price is shown instead: a PriceInDollars of 4.99 gives "4.99
        // $".
        try
        {
            Price = PlatformDependent.Billing.GetLocalizedPriceString(data.GoogleID);
        }
        catch
        {
            Price = data.PriceInDollars + " $";
        }
        // The count shown is the pack's gem quantity, not a number of packs.
        Count = data.GemsQuantity;
    }

    public void OnClick()
    {
        // The localized confirm template gets the item's localized name as its single format
        // argument.
        string description = string.Format(Localization.Localize("BuyConfromDialog"), Localization.Localize(data.NameKey));
        string title = Localization.Localize("BuyConfromDialogTitle");

        // Nothing is bought when the dialog opens. UseTreasure runs only inside the callback
        // handed to ShowInfoDialog2.
        MainMenuController.Instance.ShowInfoDialog2(title, description, () =>
        {
            this.GetRootContext().Shop.UseTreasure(data);
        });
    }
}
