/*
 * Holds one bindable name for a popup list item, read and written through an EZData property.
 */
using EZData;
using UnityEngine;

public class PopupListItemContext : Context 
{
    public PopupListItemContext()
    {
    }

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
}
