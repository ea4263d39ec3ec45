/*
 * Packs and unpacks composite ids as high*100+low and places objects by rotation angles given in
 * radians. GetUniqueBuildingId(7, 3) gives 307, which decodes back to category 3 and building 7.
 * Decoding only round-trips when the low part is below 100.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class PlanetHelper
    {
        public static int GetUniqueBuildingId(short buildingId, byte categoryId)
        {
            return categoryId * 100 + buildingId;
        }

        public static byte GetCategoryByUniqueId(int uniqueId)
        {
            return (byte)(uniqueId / 100);
        }
        
        public static short GetBuildingIdByUniqueId(int uniqueId)
        {
            return (byte)(uniqueId % 100);
        }

        public static int GetUniqueShapeId(short terrainType, byte form)
        {
            return terrainType * 100 + form;
        }

        public static int GetUniqueObstecalId(byte terrainType, short id)
        {
            return terrainType * 100 + id;
        }

        /// <summary>
        /// Rotates about world Z and then moves radius along the object's own up axis. An object
        /// starting at its pivot therefore ends radius away from it in the rotated direction.
        /// </summary>
        public static GameObject ApplyRotation(GameObject go, float angle, float radius)
        {
            go.transform.Rotate(Vector3.forward, angle*Mathf.Rad2Deg, Space.World);
            go.transform.Translate(Vector3.up * radius, Space.Self);
            return go;
        }

        public static GameObject ApplyRotation(GameObject go, Vector3 center, float angle)
        {
            // Vector3.back makes the turn run the opposite way to the Vector3.forward rotation in
            // the other overload.
            go.transform.RotateAround(center, Vector3.back, (angle) * Mathf.Rad2Deg);
            return go;
        }
    }
}
