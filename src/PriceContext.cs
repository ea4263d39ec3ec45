/*
 * Bindable price display made of an icon, a numeric value, a separate display string, and a color
 * that follows the sign of the value.
 */
using EZData;
using ru.albevex.orbix.world.common;

#region Using

using UnityEngine;

#endregion Using

public class PriceContext : Context
{
    public PriceContext()
    {
        // The handler recomputes ColorPrice each time ValueProperty raises OnChange: -50 gives
        // red, while 0 or 120 gives white. The constructor itself never assigns ColorPrice.
        ValueProperty.OnChange += delegate
        {
            ColorPrice = Value < 0 ? Color.red : Color.white;
        };
    }

    #region Icon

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
        get { return this.IconProperty.GetValue(); }
        set { this.IconProperty.SetValue(value); }
    }
    #endregion Icon

    #region Value

    private readonly Property<int> _privateValueProperty = new Property<int>();

    public Property<int> ValueProperty
    {
        get
        {
            return this._privateValueProperty;
        }
    }

    public int Value
    {
        get { return this.ValueProperty.GetValue(); }
        set { this.ValueProperty.SetValue(value); }
    }
    #endregion Value

    #region ValueString

    private readonly Property<string> _privateValueStringProperty = new Property<string>();

    public Property<string> ValueStringProperty
    {
        get
        {
            return this._privateValueStringProperty;
        }
    }

    /// <summary>
    /// ValueString is not derived from Value here, so callers set both.
    /// </summary>
    public string ValueString
    {
        get { return this.ValueStringProperty.GetValue(); }
        set { this.ValueStringProperty.SetValue(value); }
    }
    #endregion ValueString

    #region ColorPrice

    private readonly Property<UnityEngine.Color> _privateColorPriceProperty = new Property<UnityEngine.Color>();

    public Property<UnityEngine.Color> ColorPriceProperty
    {
        get
        {
            return this._privateColorPriceProperty;
        }
    }

    /// <summary>
    /// Written by the OnChange handler, so a direct write is replaced the next time Value changes.
    /// </summary>
    public UnityEngine.Color ColorPrice
    {
        get { return this.ColorPriceProperty.GetValue(); }
        set { this.ColorPriceProperty.SetValue(value); }
    }
    #endregion ColorPrice
}
