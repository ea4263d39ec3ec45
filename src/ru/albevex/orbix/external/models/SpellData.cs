/*
 * Spell upgrade data that turns comma-separated IgnoreTargets and IgnoreTags text into a target
 * list and a tag mask. GetIgnoreTargets parses again on every call. Ignore builds its TagType mask
 * once, keeps it in tagMask and tests a caller's tag array against it.
 */
using System;
using System.Collections.Generic;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class SpellData : UpgradesData
    {
        public int StartManaCost;
        public int IncrementManaCost;
        public float Range;
        public float Cooldown = 5f;
        public float Float2;
        public float Float3;
        public float Float4;
        public string IgnoreTargets;
        public string IgnoreTags;
        public int RareCard;
        public int MinTHLevel;
        public int Exp;
        /// <summary>
        /// Once this mask is set, later edits to IgnoreTags are not reflected.
        /// </summary>
        private bool[] tagMask;

        public List<TargetTypeEnum> GetIgnoreTargets()
        {
            if (string.IsNullOrEmpty(IgnoreTargets) || string.IsNullOrEmpty(IgnoreTargets.Trim()))
            {
                return new List<TargetTypeEnum>();
            }

            string[] targets = this.IgnoreTargets.Split(',');
            // The array is sized to every comma piece, so a blank piece keeps TargetTypeEnum's
            // default value. Three pieces with a blank middle still give three items.
            TargetTypeEnum[] targetTypes = new TargetTypeEnum[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {

                if (string.IsNullOrEmpty(targets[i]) || string.IsNullOrEmpty(targets[i].Trim()))
                {
                    continue;
                }
                // The parse is case-insensitive and trimmed, and an unknown name throws
                // ArgumentException.
                targetTypes[i] = (TargetTypeEnum)Enum.Parse(typeof(TargetTypeEnum), targets[i].Trim(), true);
            }
            return new List<TargetTypeEnum>(targetTypes);
        }

        public bool Ignore(bool[] tags)
        {
            if (string.IsNullOrEmpty(IgnoreTags))
            {
                return false;
            }

            if (tagMask == null)
            {

                // The mask is indexed by each TagType's integer value, which must lie between 0
                // and the count minus 1.
                tagMask = new bool[Enum.GetValues(typeof (TagType)).Length];

                string[] tags1 = IgnoreTags.Split(',');
                for (int i = 0; i < tags1.Length; i++)
                {
                    string s = tags1[i].Trim();
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }
                    // This parse is case-sensitive, unlike the one in GetIgnoreTargets, and an
                    // unknown name throws ArgumentException.
                    TagType tagTypeIndex = (TagType) Enum.Parse(typeof (TagType), s);
                    tagMask[(int) tagTypeIndex] = true;
                }
            }

            // Compares only the overlapping range, so extra entries on either side are ignored.
            // For example, a 5-slot mask and 3 tags check indexes 0 to 2.
            int maxTagLenth = tagMask.Length <= tags.Length ? tagMask.Length : tags.Length;
            for (int i = 0; i < maxTagLenth; i++)
            {
                if (tagMask[i] && tags[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
}
