/*
 * Holds one spell entry: the spell data, target position, isEnemy flag and the frame given as
 * useFrame, all copied in by the constructor.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.network.Soket;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.units
{
    public struct SpellUseQueueStructure
    {
        public SpellData data;
        public Vector2 position;
        public bool isEnemy;
        public int useFrame;

        public SpellUseQueueStructure(SpellData data, Vector2 pos, bool isEnemy, int useFrame)
        {
            this.data = data;
            this.position = pos;
            this.isEnemy = isEnemy;
            this.useFrame = useFrame;
        }
    }
}
