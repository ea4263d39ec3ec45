/*
 * Pairs two strings, Name and Value, each kept in a readonly EZData Property created with the
 * context. A bound view therefore sees updates through the Property rather than through plain
 * fields.
 */
using EZData;

/// <summary>
/// Контекст для отображения провязки стринг-стринг
/// </summary>
public class StringPropertyContext : Context
{
    public StringPropertyContext()
    {
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateValueProperty = new Property<string>();
    public Property<string> ValueProperty { get { return _privateValueProperty; } }
    public string Value
    {
        get { return ValueProperty.GetValue(); }
        set { ValueProperty.SetValue(value); }
    }

}
