using System;
using System.Xml.Serialization;

namespace ru.albevex.orbix.external.models
{ 
    /// <summary>
    /// Unit row. Weapons, mana costs and tags come from comma-separated strings.
    /// </summary>
    [Serializable]
    public class UnitData : BattleEntity
    { 
        public float FallingSpeed; // Скорость приземления на планету.

        public float MovementSpeed; // Скорость юнита.

        public float WaitAfterLanding; // Время ожидания после приземления на другую планету юнитов. 

        /// <summary>
        /// A unit spawned from barracks is counted as 1/BarracksSpace.
        /// </summary>
        public int BarracksSpace; // Количество юнитов занимают здание барраки.  Если юнит спавнится из здания казармы код конвертит юнитов в 1/BarracksSpace.

        public int DefoltGroupCount = -1; 

        public int BarracksLevel; // Уровень казарм, при которм возможно производить данный юнит.

        public string ResearchCost; // Стоимость улучшения юнита.  

        public string ResearchTime; // Время исследования

        public int ResearcherLevel; // Уровень улушения для здания исследователей

        public int ResearchCardCount; // Количество карт, необходимые для улучшения юнита.


        public int RareCard;
        public int Exp;
        public float HealsPerAttack;
        public string ManaCostMap;
        public string TombstoneReward;
        public string PriorityTargetKey;

        public float PriorityTargetDamageMultiplier; 

        public string DamageTypeKey;

        public string RangeTypeKey;

        public string WeaponIds;
        public TargetTypeEnum TargetType;

        // минимальный уровень ратуши, после которого юнит становится доступным для использования
        public int MinTHLevel;

        [XmlIgnore()]
        public WeaponData WeaponData;

        public int ClanDonateReward;
        public string Tags;

        /// <summary>
        /// Raw flag. IsSold treats any value above 0 as true.
        /// </summary>
        public int IsSoldInt;
        public bool IsSold
        {
            get
            {
                return (IsSoldInt > 0); // Продается ли данный юнит в магазине за гемы.
            }
        }

        /// <summary>
        /// Throws if index is past the end of the list. An entry that fails to parse returns 0,
        /// because TryParse overwrites the -1.
        /// </summary>
        public int GetWeapon(int index)
        {
            int wId = -1;
            string[] id = this.WeaponIds.Split(',');
            int.TryParse(id[index], out wId);
            return wId;
        }

        /// <summary>
        /// An unparsable entry becomes 0. For example, "4,,7" gives [4,0,7].
        /// </summary>
        public int[] GetWeapons()
        {
            string[] ids = WeaponIds.Split(',');
            int[] weapons = new int[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                int wId = -1;
                int.TryParse(ids[i], out wId);
                weapons[i] = wId;
            }
            return weapons;
        }

        /// <summary>
        /// One cost per group count, in order. An unparsable entry becomes 0.
        /// </summary>
        public int[] GetManaCosts()
        {
            string[] ids = this.ManaCostMap.Split(',');
            int[] costs = new int[ids.Length];
            for(int i=0; i<ids.Length;i++)
            {
                int cost = -1;
                int.TryParse(ids[i], out cost);
                costs[i] = cost;
            }
            return costs;
        }

        /// <summary>
        /// Cached on first use. Later edits to ManaCostMap are not seen.
        /// </summary>
        private int[] ManaCostsBuffer;
        /// <summary>
        /// count is 1-based. For example, with ManaCostMap "10,15,20", GetManaCost(2) returns 15,
        /// and a count above 3 falls back to the first cost, 10.
        /// </summary>
        public int GetManaCost(int count)
        {
            if (ManaCostsBuffer == null)
            {
                ManaCostsBuffer = GetManaCosts();
            }

            if( count - 1 >= ManaCostsBuffer.Length)
            {
                return ManaCostsBuffer[0];
            }
            
            return  ManaCostsBuffer[count-1];
        }

        /// <summary>
        /// Number of entries in ManaCostMap, which is the number of group counts with a listed
        /// cost.
        /// </summary>
        public int MaxGroupsCount 
        {
            get
            {
                if (ManaCostsBuffer == null)
                {
                    ManaCostsBuffer = GetManaCosts();
                }
                return ManaCostsBuffer.Length;
            }
        }

        /// <summary>
        /// Shared cache for OwnTag and GetTagMask, indexed by each TagType value. Built once from
        /// Tags.
        /// </summary>
        private bool[] tagMask;
        /// <summary>
        /// Reads the mask that GetTagMask builds from Tags.
        /// </summary>
        public bool OwnTag(TagType tag)
        {
            return GetTagMask()[(int)tag];
        }

        /// <summary>
        /// Returns the cached array itself, so changes made by a caller also change what OwnTag
        /// sees. Blank entries, as in an empty Tags or after a trailing comma, are skipped;
        /// Enum.Parse throws on an unknown tag name.
        /// </summary>
        public bool[] GetTagMask()
        {
            if (tagMask == null)
            {
                tagMask = new bool[System.Enum.GetValues(typeof(TagType)).Length];
                string[] tags = this.Tags.Split(',');
                for (int i = 0; i < tags.Length; i++)
                {
                    string s = tags[i].Trim();
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }
                    TagType tagTypeIndex = (TagType)System.Enum.Parse(typeof(TagType), s);
                    tagMask[(int)tagTypeIndex] = true;
                }
            }
            return tagMask;
        }

    }   
}
