/*
 * A building type that differs from the base Building only in that it always reports having a
 * plate.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
    public class Fisherman : Building
    {
        public override bool HasPlate()
        {
            return true;
        }
    }
}
