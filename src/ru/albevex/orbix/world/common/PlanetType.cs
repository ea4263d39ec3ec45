/*
 * Describes a planet placement as an id, a world-space center and a scale. Two preset instances
 * are fixed when the type is initialized.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
    public sealed class PlanetType
    {
        private int id;
        private Vector3 center;
        private float scale;

        public static readonly PlanetType MAIN = new PlanetType(0, new Vector3(0, 0, 0), 1);
        public static readonly PlanetType MOON = new PlanetType(0, new Vector3(-2700, 0, 0), 1);

        public PlanetType(int id, Vector3 center, float scale)
        {
            this.id = id;
            this.center = center;
            this.scale = scale;
        }

        public int GetID()
        {
            return id;
        }

        public Vector3 GetCenter()
        {
            return center;
        }

        public float GetScale()
        {
            return scale;
        }

        /// <summary>
        /// The hash is the id alone, while equality stays by reference. MAIN and MOON both have id
        /// 0, so they hash alike but remain separate dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return id;
        }
    }
}
