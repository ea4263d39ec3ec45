/*
 * Prepares and drives a popup that offers to buy missing resources for gems. Init takes the
 * shortfall map, a gem price and a callback. It fills the bound title, description, price and a
 * list of per-resource price entries, and keeps the map and callback for later. OnClick navigates
 * back through the main menu controller and hands the stored map to the callback. It then reopens
 * the popup manager when the menu is in its start state.
 */
using System;
using EZData;
using ru.albevex.orbix.world.common;
using System.Linq;
using UnityEngine;

public class BuyResourceWindowContext : Context
{
    public BuyResourceWindowContext()
    {
    }

    /// <summary>
    /// Entries with a value of zero or less count as not missing and are never shown. Example: a
    /// map of {A: 50, B: 0} gives ResourceCount 1 and one red entry worth 50, while {A: 50, B: 20}
    /// gives two entries and the plural texts.
    /// </summary>
    public void Init(ResourceMap missingRes, int gemPrice, Action<ResourceMap> positiveCallback)
    {
        this.PositiveCallback = positiveCallback;
        this.PriceGem = gemPrice;
        this.MissingRes = missingRes;
        // Cleared first so that entries from an earlier Init call do not pile up in the bound
        // list.
        this.Resources.Clear();

        var resMissingCount = missingRes.Count(x => x.Value > 0);
        this.ResourceCount = resMissingCount;
        // A count of zero also takes the else branch. Resources is then left empty, but the plural
        // title and description are still set.
        if (this.ResourceCount == 1)
        {
            var value = missingRes.First(kvp => kvp.Value > 0).Value;
            var type = missingRes.First(kvp => kvp.Value > 0).Key;

            // Each localized text is a format string whose placeholder receives the localized
            // resource name, looked up by the resource key plus the Name suffix.
            this.Title = string.Format(Localization.Localize("YouNeedMore"), Localization.Localize((type + "Name")));
            this.Description = string.Format(Localization.Localize("BuyTheMissing"), Localization.Localize(type + "Name"));
            var data = new PriceContext();
            data.ColorPrice = Color.red;
            data.Icon = IconKeyMap.Format("Icon_Single_{0}", type);
            data.Value = value;
            this.Resources.Add(data);
        }
        else
        {
            foreach (var res in missingRes)
            {
                if (res.Value > 0)
                {
                    var value = res.Value;
                    var type = res.Key;
                    var icon = IconKeyMap.Format("Icon_Single_{0}", type);
                    var data = new PriceContext();
                    data.ColorPrice = Color.red;
                    data.Icon = icon;
                    data.Value = value;
                    this.Resources.Add(data);
                }
            }

            this.Title = Localization.Localize("YouNeedMoreSeveral");
            this.Description = Localization.Localize("BuyTheMissingSeveral");
        }
    }

    readonly EZData.Property<int> _privateResourceCountProperty = new EZData.Property<int>();

    public EZData.Property<int> ResourceCountProperty
    {
        get
        {
            return this._privateResourceCountProperty;
        }
    }

    public int ResourceCount
    {
        get
        {
            return this.ResourceCountProperty.GetValue();
        }

        set
        {
            this.ResourceCountProperty.SetValue(value);
        }
    }

    readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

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

    readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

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

    readonly EZData.Collection<PriceContext> _privateResources = new EZData.Collection<PriceContext>();

    public EZData.Collection<PriceContext> Resources
    {
        get
        {
            return this._privateResources;
        }
    }

    readonly EZData.Property<int> _privatePriceGemProperty = new EZData.Property<int>();

    public EZData.Property<int> PriceGemProperty
    {
        get
        {
            return this._privatePriceGemProperty;
        }
    }

    public int PriceGem
    {
        get
        {
            return this.PriceGemProperty.GetValue();
        }

        set
        {
            this.PriceGemProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set only by Init. OnClick invokes it directly, so Init must run before the button can be
    /// clicked.
    /// </summary>
    private Action<ResourceMap> PositiveCallback;
    private ResourceMap MissingRes;

    public void OnClick()
    {
        MainMenuController mmc = MainMenuController.Instance;
        // Back runs before the callback, and the start-state check reads whatever state is left
        // after both calls.
        mmc.Back();
        this.PositiveCallback(MissingRes);
        if (mmc.CurrentState == MainMenuState.Start)
        {
            mmc.popupManager.Show();
        }
    }
}
