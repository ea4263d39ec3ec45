/*
 * Bindable pair of an icon name and a count. Each plain property reads and writes through its
 * Property<T> object, which is exposed so bindings can attach to the value.
 */
using EZData;
using UnityEngine;

public class IconProrertyContext : Context
{
    private readonly Property<string> _privateIconNameProperty = new Property<string>();
    private readonly Property<int> _privateCountProperty = new Property<int>();

    public Property<string> IconNameProperty
    {
        get { return _privateIconNameProperty; }
    }



    public string IconName
    {
        get { return IconNameProperty.GetValue(); }
        set { IconNameProperty.SetValue(value); }
    }


    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }



    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }
}
