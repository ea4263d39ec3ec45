/*
 * Weapon stat and research record. Its behavior is cloning, turning ExcludedTargets text into a
 * cached list of TargetTypeEnum values, and mapping a weapon icon name to a background sprite
 * name. Copy and GetExcludedTargets share the private ExcludedTargetsBuff cache, so a copy made
 * after parsing points at the same list as its source. GetBgSmallIcon reads no instance state and
 * uses only its argument.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ru.albevex.orbix.external.models
{   
    [Serializable]
    public class WeaponData    
    {
        public string InternalName;
        /// <summary>
        /// This TypeID belongs to WeaponData itself, because the class does not extend ProductData.
        /// </summary>
        public int TypeID;
        public int SortOrderID;
        public float SplashRadius;
        public float BulletSpeed;
        public int SplashType;
        public string TargetsMultiplier;
        public string TargetTypes;
        public string BulletType;
        public float BulletDamage;
        public int AttackDamage;
        public float AttackSpeed;
        public float AttackRange;
        public float AttackRangeBonusOnIsland;
        public float BlindSpot;
        public string PriorityTargets;
        public string ExcludedTargets;
        public float float1;
        public float float2;
        public float float3;
        public float float4;
        public int Level;
        public string MainMachine;
        public string ResearchCost;
        public int ResearcherLevel;
        public int ResearchCardCount;
        public int ForBuilding;
        public int ParallelMachineId;
        public string Icon;
        public string DescriptionKey;
        public string NameKey;
        public int RareCard;
        public int MinTHLevel;
        public int Exp;
        public int ManaCost;

        /// <summary>
        /// Filled by the first GetExcludedTargets call that finds non-null text, and stays null
        /// otherwise.
        /// </summary>
        private List<TargetTypeEnum> ExcludedTargetsBuff = null;
        
        public WeaponData Copy()
        {
            // Copies each field one by one, so any new field must be added here or clones will
            // keep its default value. The cached list is shared by reference, so editing the list
            // returned by one instance changes the other.
            WeaponData newWeapon = new WeaponData
            {
                InternalName = this.InternalName,
                TypeID = this.TypeID,
                SortOrderID = this.SortOrderID,
                SplashRadius = this.SplashRadius,
                BulletSpeed = this.BulletSpeed,
                SplashType = this.SplashType,
                TargetsMultiplier = this.TargetsMultiplier,
                AttackDamage = this.AttackDamage,
                AttackSpeed = this.AttackSpeed,
                AttackRange = this.AttackRange,
                AttackRangeBonusOnIsland = this.AttackRangeBonusOnIsland,
                BlindSpot = this.BlindSpot,
                PriorityTargets = this.PriorityTargets,
                ExcludedTargets = this.ExcludedTargets,
                float1 = this.float1,
                float2 = this.float2,
                float3 = this.float3,
                ExcludedTargetsBuff = this.ExcludedTargetsBuff,
                Level = this.Level,
                MainMachine = this.MainMachine,
                ResearchCost = this.ResearchCost,
                ResearcherLevel = this.ResearcherLevel,
                ResearchCardCount = this.ResearchCardCount,
                TargetTypes = this.TargetTypes,
                Icon = this.Icon,
                DescriptionKey = this.DescriptionKey,
                NameKey = this.NameKey,
				RareCard = this.RareCard,
				MinTHLevel = this.MinTHLevel,
                BulletType = this.BulletType,
                BulletDamage = this.BulletDamage,
                float4 = this.float4,
                ForBuilding = this.ForBuilding,
                ParallelMachineId = this.ParallelMachineId,
                Exp = this.Exp,
                ManaCost = this.ManaCost
            };
            
            return newWeapon;
        }

        public List<TargetTypeEnum> GetExcludedTargets()
        {
            // Parses only once. When ExcludedTargets is null and nothing is cached, the method
            // returns null rather than an empty list.
            if (ExcludedTargetsBuff == null && ExcludedTargets != null)
            {
                List<TargetTypeEnum> targetTypes = new List<TargetTypeEnum>();
                string[] strings = ExcludedTargets.Split(',');
                foreach (string er in strings)
                {
                    // Trims spaces only, not tabs, so " A, B " becomes "A" and "B", while a
                    // tab-padded name fails to parse.
                    string er2 = er.Trim(new char[] { ' ' });
                    if (!string.IsNullOrEmpty(er2))
                    {
                        // The parse is case-sensitive. An unknown name throws before the cache is
                        // set, so the next call parses again.
                        targetTypes.Add((TargetTypeEnum) Enum.Parse(typeof (TargetTypeEnum), er2));
                    }
                }
                this.ExcludedTargetsBuff = targetTypes;
                // Returns the cached list itself, so a caller's edits persist into later calls.
                return targetTypes;
            }
            return ExcludedTargetsBuff;
        }

        /// <summary>
        /// Matches exact, case-sensitive icon names against the argument. Any name not listed,
        /// including null, returns string.Empty.
        /// </summary>
        public string GetBgSmallIcon(string WeaponIcon)
        {
            string bgIcon = string.Empty;

            // blue weapons
            if (WeaponIcon == "w_archer_tower")
            {
                return "w_bg_blue";
            }

            // pink weapons
            if (WeaponIcon == "w_archer_tower_multi" || WeaponIcon == "w_tesla_tower")
            {
                return "w_bg_pink";
            }

            // orange weapons
            if (WeaponIcon == "w_mage_tower_splash" || WeaponIcon == "w_saw_tower_hook" ||
                WeaponIcon == "w_gatling_tower")
            {
                return "w_bg_orange";
            }

            // purple weapons
            if (WeaponIcon == "w_tesla_tower_grill")
            {
                return "w_bg_purple";
            }

            // red weapons
            if (WeaponIcon == "w_archer_tower_easy" || WeaponIcon == "w_mortar" || WeaponIcon == "w_air_defense" ||
                WeaponIcon == "w_saw_tower" || WeaponIcon == "w_mage_tower")
            {
                return "w_bg_red";
            }

            return bgIcon;
        }
    }
}
