/*
 * Holds a name and an integer id as bindable EZData properties. Each is exposed both as its
 * Property for binding and as a typed accessor that reads and writes through it.
 */
using System;
using EZData;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.unils.extensions;
using src.Interfaces;
using UnityEngine;
using Assets.GUI.src;
using ru.albevex.orbix.world.model.buildings;

public class BossIds: Context 
{
    #region Privates

    readonly Property<string> _privateNameProperty = new Property<string>();
    readonly Property<int> _privateIdProperty = new Property<int>();

    #endregion

    public Property<string> NameProperty {
        get { return _privateNameProperty; }
    }

    public String Name {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<int> IdProperty {
        get { return _privateIdProperty; }
    }

    /// <summary>
    /// The id is not checked or kept unique here; any int can be set.
    /// </summary>
    public int Id { 
        get { return IdProperty.GetValue(); }
        set { IdProperty.SetValue(value); }
    }
}
