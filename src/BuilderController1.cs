/*
 * Declares a protected IUnitState field and an InitializeState method whose body is empty, so
 * attaching it to an object adds no behaviour.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.industry;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;

public class BuilderController1 : MonoBehaviour {
    protected IUnitState currentState;

    public void InitializeState()
    {
    }
}
