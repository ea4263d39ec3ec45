/*
 * Holds the bindable data for a progress bar entry: icon, name and description strings, two float
 * values, an added-value string and three color flags. Each value has a private readonly EZData
 * Property plus a wrapper that reads and writes through GetValue and SetValue, so bound views
 * update on every write. The class has no logic of its own.
 */
using EZData;
using ru.albevex.orbix.world.common;

using UnityEngine;

public class ProgressBarContext : Context 
{
    public ProgressBarContext()
    {
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();

    public Property<string> IconProperty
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

    /// <summary>
    /// Name and Description are plain text holders with no formatting applied here.
    /// </summary>
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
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

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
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

    /// <summary>
    /// A float, unlike the string AddedValue; no range is enforced here.
    /// </summary>
    private readonly Property<float> _privateMainValueProperty = new Property<float>();

    public Property<float> MainValueProperty
    {
        get
        {
            return this._privateMainValueProperty;
        }
    }

    public float MainValue
    {
        get
        {
            return this.MainValueProperty.GetValue();
        }
        set
        {
            this.MainValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// A second float that is independent of MainValue; nothing here keeps the two in step.
    /// </summary>
    private readonly Property<float> _privateFonValueProperty = new Property<float>();

    public Property<float> FonValueProperty
    {
        get
        {
            return this._privateFonValueProperty;
        }
    }

    public float FonValue
    {
        get
        {
            return this.FonValueProperty.GetValue();
        }
        set
        {
            this.FonValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// A string, so any formatting of the added amount happens before it is set.
    /// </summary>
    private readonly Property<string> _privateAddedValueProperty = new Property<string>();

    public Property<string> AddedValueProperty
    {
        get
        {
            return this._privateAddedValueProperty;
        }
    }

    public string AddedValue
    {
        get
        {
            return this.AddedValueProperty.GetValue();
        }
        set
        {
            this.AddedValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// IsGreen, IsViolet and IsOrange are independent flags, and setting one leaves the other two
    /// unchanged.
    /// </summary>
    private readonly Property<bool> _privateIsGreenProperty = new Property<bool>();

    public Property<bool> IsGreenProperty
    {
        get
        {
            return this._privateIsGreenProperty;
        }
    }

    public bool IsGreen
    {
        get
        {
            return this.IsGreenProperty.GetValue();
        }
        set
        {
            this.IsGreenProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsVioletProperty = new Property<bool>();

    public Property<bool> IsVioletProperty
    {
        get
        {
            return this._privateIsVioletProperty;
        }
    }

    public bool IsViolet
    {
        get
        {
            return this.IsVioletProperty.GetValue();
        }
        set
        {
            this.IsVioletProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsOrangeProperty = new Property<bool>();

    public Property<bool> IsOrangeProperty
    {
        get
        {
            return this._privateIsOrangeProperty;
        }
    }

    public bool IsOrange
    {
        get
        {
            return this.IsOrangeProperty.GetValue();
        }
        set
        {
            this.IsOrangeProperty.SetValue(value);
        }
    }
}
