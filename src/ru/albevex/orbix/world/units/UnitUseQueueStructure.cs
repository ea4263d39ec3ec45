/*
 * Holds one unit entry: unit data, position, clan flag, isEnemy flag and the frame given as
 * useFrame.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.network.Soket;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.units
{
    public struct UnitUseQueueStructure
    {
        public UnitData newUnitData;
        public Vector3 newUnitPos;
        public bool newUnitIsClan;
        public int useFrame;
        public bool isEnemy;

        public UnitUseQueueStructure(UnitData data, Vector2 pos, bool isClan, bool isEnemy, int useFrame)
        {
            newUnitData = data;
            // The Vector2 argument is widened to Vector3 with z set to 0.
            newUnitPos = pos;
            newUnitIsClan = isClan;
            this.useFrame = useFrame;
            this.isEnemy = isEnemy;
        }
    }
}
