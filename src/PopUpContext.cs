/*
 * Holds the bindable state of a popup and of its text lines: display flags, a title, and
 * collections of button and label contexts. There is no logic here; every value is read and
 * written through EZData properties and collections, so bound views update on change.
 */
using EZData;
using ru.albevex.orbix.world.common;

public class PopUpContext : Context
{
    /// <summary>
    /// Each flag pairs a readonly Property holder with a bool wrapper that goes through GetValue
    /// and SetValue.
    /// </summary>
    private readonly Property<bool> _privateIsViewTitleProperty = new Property<bool>();

    public PopUpContext()
    {
    }

    public Property<bool> IsViewTitleProperty
    {
        get
        {
            return this._privateIsViewTitleProperty;
        }
    }

    public bool IsViewTitle
    {
        get
        {
            return this.IsViewTitleProperty.GetValue();
        }
        set
        {
            this.IsViewTitleProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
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

    private readonly Property<bool> _privateIsActionsProperty = new Property<bool>();

    public Property<bool> IsActionsProperty
    {
        get
        {
            return this._privateIsActionsProperty;
        }
    }

    public bool IsActions
    {
        get
        {
            return this.IsActionsProperty.GetValue();
        }
        set
        {
            this.IsActionsProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsWithPriceProperty = new Property<bool>();

    public Property<bool> IsWithPriceProperty
    {
        get
        {
            return this._privateIsWithPriceProperty;
        }
    }

    public bool IsWithPrice
    {
        get
        {
            return this.IsWithPriceProperty.GetValue();
        }
        set
        {
            this.IsWithPriceProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Nothing in these classes changes this flag, so whoever shows or hides the popup sets it.
    /// </summary>
    private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>();

    public Property<bool> IsVisibleProperty
    {
        get
        {
            return this._privateIsVisibleProperty;
        }
    }

    public bool IsVisible
    {
        get
        {
            return this.IsVisibleProperty.GetValue();
        }
        set
        {
            this.IsVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The collections are readonly, so bindings attach to one instance for the popup's life.
    /// Contents change through Clear and Add, never by swapping the collection.
    /// </summary>
    private readonly Collection<PopUpBtnContext> _privateBtnsCol = new Collection<PopUpBtnContext>();
    private readonly Collection<PopUpLabelContext> _privateLabelCol = new Collection<PopUpLabelContext>();

    public Collection<PopUpBtnContext> BtnsCol
    {
        get
        {
            return this._privateBtnsCol;
        }
    }

    public Collection<PopUpLabelContext> LabelCol
    {
        get
        {
            return this._privateLabelCol;
        }
    }

    /// <summary>
    /// A second button list kept apart from BtnsCol; the same PopUpBtnContext type fills both
    /// lists.
    /// </summary>
    private readonly Collection<PopUpBtnContext> _privateBtnsColWithPrice = new Collection<PopUpBtnContext>();

    public Collection<PopUpBtnContext> BtnsColWithPrice
    {
        get
        {
            return this._privateBtnsColWithPrice;
        }
    }

    private readonly Property<bool> _privateIsRightProperty = new Property<bool>();

    public Property<bool> IsRightProperty
    {
        get
        {
            return this._privateIsRightProperty;
        }
    }

    public bool IsRight
    {
        get
        {
            return this.IsRightProperty.GetValue();
        }
        set
        {
            this.IsRightProperty.SetValue(value);
        }
    }
}

/// <summary>
/// One text line of a popup, collected in PopUpContext.LabelCol and exposed through a bound Text
/// property.
/// </summary>
public class PopUpLabelContext : Context
{
    public PopUpLabelContext()
    {
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }
}
