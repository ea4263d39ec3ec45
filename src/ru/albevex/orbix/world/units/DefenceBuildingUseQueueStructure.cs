/*
 * Holds one entry for placing a defence building: position, layer, building id and level, weapon
 * id and level, the isEnemy flag and the frame given as useFrame. It is a plain value type with
 * public fields.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.network.Soket;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.units
{
    public struct DefenceBuildingUseQueueStructure
    {
        public int layer;

        public Vector2 pos;
        public int id;
        public int lvl;
        public int weaponId;
        public int weaponLvl;

        public bool isEnemy;
        public int useFrame;

        /// <summary>
        /// Arguments come in a different order from the fields, with pos before layer.
        /// </summary>
        public DefenceBuildingUseQueueStructure(Vector2 pos, int layer, int id, int lvl, int  weaponId, int weaponLvl, bool isEnemy, int useFrame)
        {
            this.pos = pos;
            this.layer = layer;
            this.id = id;
            this.lvl = lvl;
            this.weaponId = weaponId;
            this.weaponLvl = weaponLvl;
            this.isEnemy = isEnemy;
            this.useFrame = useFrame;
        }

    }
}
