/*
 * Bindable display data for one star entry: first and even flags, a list of planet ids, an icon
 * name and a background color. It only holds values.
 */
using System.Collections.Generic;
using EZData;
using ru.albevex.orbix.network;
using UnityEngine;

public class MissionStarContext : Context
{
    /// <summary>
    /// A plain field, not a Property, so changes to it pass through no property setter.
    /// </summary>
    public int id;
    private readonly Property<bool> _privateIsFirstProperty = new Property<bool>();
    private readonly Property<bool> _privateIsEvenProperty = new Property<bool>();
    /// <summary>
    /// The list is held by reference. Adding to or removing from it in place does not pass through
    /// SetValue; only assigning a new list through Planets goes through the property.
    /// </summary>
    private readonly Property<List<int>> _privatePlanetsProperty = new Property<List<int>>();
    private readonly Property<string> _privateStarIconProperty = new Property<string>();
    /// <summary>
    /// Color is a struct, so StarBgColor returns a copy. Changing a channel on that copy does not
    /// change the stored color until it is assigned back.
    /// </summary>
    private readonly Property<Color> _privateStarBgColorProperty = new Property<Color>();

    public Property<bool> IsFirstProperty
    {
        get { return _privateIsFirstProperty; }
    }

    public bool IsFirst
    {
        get { return IsFirstProperty.GetValue(); }
        set { IsFirstProperty.SetValue(value); }
    }

    public Property<bool> IsEvenProperty
    {
        get { return _privateIsEvenProperty; }
    }

    public bool IsEven
    {
        get { return IsEvenProperty.GetValue(); }
        set { IsEvenProperty.SetValue(value); }
    }

    public Property<List<int>> PlanetsProperty
    {
        get { return _privatePlanetsProperty; }
    }

    public List<int> Planets
    {
        get { return PlanetsProperty.GetValue(); }
        set { PlanetsProperty.SetValue(value); }
    }

    public Property<string> StarIconProperty
    {
        get { return _privateStarIconProperty; }
    }

    public string StarIcon
    {
        get { return StarIconProperty.GetValue(); }
        set { StarIconProperty.SetValue(value); }
    }

    public Property<Color> StarBgColorProperty
    {
        get { return _privateStarBgColorProperty; }
    }

    public Color StarBgColor
    {
        get { return StarBgColorProperty.GetValue(); }
        set { StarBgColorProperty.SetValue(value); }
    }
}
