/*
 * Bindable card row holding four strings (Name, Value, AddValue and Icon) and an UpdateStatus
 * flag. Each public property reads and writes through its own readonly EZData Property, which is
 * what views bind to. The Property objects are created once with the context and never replaced.
 */
using EZData;

public class StringCardIconPropetryContext : Context
{
    public StringCardIconPropetryContext()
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

    private readonly Property<string> _privateAddValueProperty = new Property<string>();
    public Property<string> AddValueProperty { get { return _privateAddValueProperty; } }
    public string AddValue
    {
        get { return AddValueProperty.GetValue(); }
        set { AddValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty { get { return _privateIconProperty; } }
    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    /// <summary>
    /// UpdateStatus is a bool like the others. This class only stores it and never sets or reads it
    /// outside its accessors.
    /// </summary>
    private readonly Property<bool> _privateUpdateStatusProperty = new Property<bool>();
    public Property<bool> UpdateStatusProperty { get { return _privateUpdateStatusProperty; } }
    public bool UpdateStatus
    {
        get { return UpdateStatusProperty.GetValue(); }
        set { UpdateStatusProperty.SetValue(value); }
    }
}
