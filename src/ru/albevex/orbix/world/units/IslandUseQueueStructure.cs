/*
 * Holds one island entry: its position, level, isEnemy flag and the frame given as useFrame, all
 * copied in by the constructor.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.network.Soket;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.units
{
    public struct IslandUseQueueStructure
    {
        public Vector2 pos;
        public int lvl;
        public bool isEnemy;
        public int useFrame;

        public IslandUseQueueStructure(Vector2 pos, int lvl, bool isEnemy, int useFrame)
        {
            this.pos = pos;
            this.lvl = lvl;
            this.isEnemy = isEnemy;
            this.useFrame = useFrame;
        }
    }
}
