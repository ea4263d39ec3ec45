/*
 * Holds three values for an EZData context: a from-icon string, a to-icon string and an integer
 * count. Each value sits in a readonly Property object, and its plain accessor reads and writes
 * through GetValue and SetValue, so the Property getter and the plain property always share one
 * value.
 */
using EZData;
using UnityEngine;

public class ConsumptionResContext : Context
{
    #region Properties

    /// <summary>
    /// Readonly, so IconFromProperty hands out the same Property object for the context's whole
    /// life; only its value changes.
    /// </summary>
    private readonly Property<string> _privateIconFromProperty = new Property<string>();
    public Property<string> IconFromProperty
    {
        get { return _privateIconFromProperty; }
    }

    public string IconFrom 
    {
        get { return IconFromProperty.GetValue(); }
        set { IconFromProperty.SetValue(value); } 
    }
    
    private readonly Property<string> _privateIconToProperty = new Property<string>();
    public Property<string> IconToProperty
    {
        get { return _privateIconToProperty; }
    }

    public string IconTo 
    {
        get { return IconToProperty.GetValue(); }
        set { IconToProperty.SetValue(value); } 
    }

    private readonly Property<int> _privateCountProperty = new Property<int>();
    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }

    /// <summary>
    /// Reads and writes go through CountProperty rather than a separate field, so the two stay in
    /// step.
    /// </summary>
    public int Count 
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); } 
    }
    #endregion
}
