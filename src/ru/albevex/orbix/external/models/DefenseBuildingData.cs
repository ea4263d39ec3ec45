/*
 * Building data with a comma-separated WeaponIds list, which the weapon methods split and parse
 * again on each call. WeaponData is excluded from XML serialization.
 */
using System;
using System.Xml.Serialization;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class DefenseBuildingData : BuildingData
    {
        public string WeaponIds;
        public string TargetTypes;
        public TargetTypeEnum TargetType;
        /// <summary>
        /// After an XML load this field stays null until code assigns it.
        /// </summary>
        [XmlIgnore()]
        public WeaponData WeaponData;

        public override int GetUniqueId()
        {
            return PlanetHelper.GetUniqueBuildingId((short) TypeID, 2);
        }

        public int[] GetAllWeapon()
        {
            string[] id = WeaponIds.Split(',');
            int[] ints = new int[id.Length];

            for (int i = 0; i < id.Length; i++)
            {
                // TryParse accepts surrounding spaces and writes 0 on failure, so "12, x,7" yields
                // [12, 0, 7].
                int.TryParse(id[i], out ints[i]);
            }

            return ints;
        }

        public int GetWeapon(int index)
        {
            int wId = -1;
            string[] id = WeaponIds.Split(',');
            // An index past the end of the list throws IndexOutOfRangeException. A non-numeric
            // entry returns 0, because TryParse overwrites the -1.
            int.TryParse(id[index], out wId);
            return wId;
        }

        public int GetDefaultWeapon() {
            return GetWeapon(0);
        }
    }
}
