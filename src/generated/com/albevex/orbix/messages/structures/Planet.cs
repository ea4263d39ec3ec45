/*
 * Holds the complete state of a planet in public fields. These include arrays of nested structures
 * for sectors, islands, underground buildings, workers, resource collectors, battle decks,
 * underground sources, shields, unit storages, building weapons and chests. There are also byte
 * arrays of levels and int arrays of card counts for spells, units and weapons, plus single int
 * and byte values. Each accessor returns or stores the field itself, and ToString builds JSON-like
 * text for logging. MissionPlanetStructure embeds one Planet, which is written by the serializer
 * registered for this type.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class Planet : BasicStructure
    {

        /// <summary>
        /// sectors, islandsLayer1 and undergroundBuildings all hold the Sector type, so the same
        /// element type is used for three separate lists.
        /// </summary>
        public Sector[] sectors;
        public Sector[] islandsLayer1;
        public Sector[] undergroundBuildings;
        public Worker[] workers;
        public ResourceCollector[] resourceCollectors;
        public BattleDeck[] battleDecks;
        public int lastActivateCoreTime;
        public UndergroundSource[] undergroundSources;
        /// <summary>
        /// The level arrays store one C# byte per entry, which is unsigned, so each level ranges
        /// from 0 to 255.
        /// </summary>
        public byte[] spellsLevels;
        public byte[] unitsLevels;
        public byte[] weaponsLevels;
        /// <summary>
        /// A single byte value, unlike the per-kind level arrays above, so it also ranges from 0 to
        /// 255.
        /// </summary>
        public byte islandsLevel;
        /// <summary>
        /// The card count arrays hold an int per entry, which is wider than the byte-sized levels
        /// next to them.
        /// </summary>
        public int[] unitsCardCounts;
        public int[] spellsCardCounts;
        public int[] weaponsCardCounts;
        public int islandsCardCount;
        public int shieldExpirationTime;
        public Shield[] shields;
        public int[] donatedUnits;
        public UnitsStorage[] unitsStorages;
        public BuildingWeapon[] buildingWeapons;
        public ChestInfo[] chests;

        /// <summary>
        /// A new Planet has every array null and every number zero until a setter or a deserializer
        /// fills them.
        /// </summary>
        public Planet()
        {
        }

        /// <summary>
        /// Returns the stored array itself, so a caller's changes to its elements are visible
        /// through this Planet.
        /// </summary>
        public Sector[] getSectors()
        {
            return sectors;
        }

        /// <summary>
        /// Stores the given reference without copying or checking it, so null is accepted and kept.
        /// </summary>
        public void setSectors(Sector[] sectors)
        {
            this.sectors = sectors;
        }

        public Sector[] getIslandsLayer1()
        {
            return islandsLayer1;
        }

        public void setIslandsLayer1(Sector[] islandsLayer1)
        {
            this.islandsLayer1 = islandsLayer1;
        }

        public Sector[] getUndergroundBuildings()
        {
            return undergroundBuildings;
        }

        public void setUndergroundBuildings(Sector[] undergroundBuildings)
        {
            this.undergroundBuildings = undergroundBuildings;
        }

        public Worker[] getWorkers()
        {
            return workers;
        }

        public void setWorkers(Worker[] workers)
        {
            this.workers = workers;
        }

        public ResourceCollector[] getResourceCollectors()
        {
            return resourceCollectors;
        }

        public void setResourceCollectors(ResourceCollector[] resourceCollectors)
        {
            this.resourceCollectors = resourceCollectors;
        }

        public BattleDeck[] getBattleDecks()
        {
            return battleDecks;
        }

        public void setBattleDecks(BattleDeck[] battleDecks)
        {
            this.battleDecks = battleDecks;
        }

        public int getLastActivateCoreTime()
        {
            return lastActivateCoreTime;
        }

        public void setLastActivateCoreTime(int lastActivateCoreTime)
        {
            this.lastActivateCoreTime = lastActivateCoreTime;
        }

        public UndergroundSource[] getUndergroundSources()
        {
            return undergroundSources;
        }

        public void setUndergroundSources(UndergroundSource[] undergroundSources)
        {
            this.undergroundSources = undergroundSources;
        }

        /// <summary>
        /// Returns the same byte array that is stored, not a copy, so writing into it changes the
        /// planet's levels.
        /// </summary>
        public byte[] getSpellsLevels()
        {
            return spellsLevels;
        }

        public void setSpellsLevels(byte[] spellsLevels)
        {
            this.spellsLevels = spellsLevels;
        }

        public byte[] getUnitsLevels()
        {
            return unitsLevels;
        }

        public void setUnitsLevels(byte[] unitsLevels)
        {
            this.unitsLevels = unitsLevels;
        }

        public byte[] getWeaponsLevels()
        {
            return weaponsLevels;
        }

        public void setWeaponsLevels(byte[] weaponsLevels)
        {
            this.weaponsLevels = weaponsLevels;
        }

        public byte getIslandsLevel()
        {
            return islandsLevel;
        }

        public void setIslandsLevel(byte islandsLevel)
        {
            this.islandsLevel = islandsLevel;
        }

        public int[] getUnitsCardCounts()
        {
            return unitsCardCounts;
        }

        public void setUnitsCardCounts(int[] unitsCardCounts)
        {
            this.unitsCardCounts = unitsCardCounts;
        }

        public int[] getSpellsCardCounts()
        {
            return spellsCardCounts;
        }

        public void setSpellsCardCounts(int[] spellsCardCounts)
        {
            this.spellsCardCounts = spellsCardCounts;
        }

        public int[] getWeaponsCardCounts()
        {
            return weaponsCardCounts;
        }

        public void setWeaponsCardCounts(int[] weaponsCardCounts)
        {
            this.weaponsCardCounts = weaponsCardCounts;
        }

        public int getIslandsCardCount()
        {
            return islandsCardCount;
        }

        public void setIslandsCardCount(int islandsCardCount)
        {
            this.islandsCardCount = islandsCardCount;
        }

        /// <summary>
        /// Returns the plain int as stored, with no conversion in this class.
        /// </summary>
        public int getShieldExpirationTime()
        {
            return shieldExpirationTime;
        }

        public void setShieldExpirationTime(int shieldExpirationTime)
        {
            this.shieldExpirationTime = shieldExpirationTime;
        }

        public Shield[] getShields()
        {
            return shields;
        }

        /// <summary>
        /// Replaces the shields array reference, and shieldExpirationTime stays as it was.
        /// </summary>
        public void setShields(Shield[] shields)
        {
            this.shields = shields;
        }

        public int[] getDonatedUnits()
        {
            return donatedUnits;
        }

        public void setDonatedUnits(int[] donatedUnits)
        {
            this.donatedUnits = donatedUnits;
        }

        public UnitsStorage[] getUnitsStorages()
        {
            return unitsStorages;
        }

        public void setUnitsStorages(UnitsStorage[] unitsStorages)
        {
            this.unitsStorages = unitsStorages;
        }

        public BuildingWeapon[] getBuildingWeapons()
        {
            return buildingWeapons;
        }

        public void setBuildingWeapons(BuildingWeapon[] buildingWeapons)
        {
            this.buildingWeapons = buildingWeapons;
        }

        public ChestInfo[] getChests()
        {
            return chests;
        }

        public void setChests(ChestInfo[] chests)
        {
            this.chests = chests;
        }

        public override String ToString()
        {
            // Every array goes through BinarySerializeUtils.arrayToString, while the scalar ints
            // and the islandsLevel byte are joined directly. A byte therefore prints as a decimal
            // number, for example 12, and a null array is passed as null to arrayToString.
            return "{" + "\"sectors\": " + BinarySerializeUtils.arrayToString(sectors) + ", \"islandsLayer1\": " + BinarySerializeUtils.arrayToString(islandsLayer1) + ", \"undergroundBuildings\": " + BinarySerializeUtils.arrayToString(undergroundBuildings) + ", \"workers\": " + BinarySerializeUtils.arrayToString(workers) + ", \"resourceCollectors\": " + BinarySerializeUtils.arrayToString(resourceCollectors) + ", \"battleDecks\": " + BinarySerializeUtils.arrayToString(battleDecks) + ", \"lastActivateCoreTime\": " + lastActivateCoreTime + ", \"undergroundSources\": " + BinarySerializeUtils.arrayToString(undergroundSources) + ", \"spellsLevels\": " + BinarySerializeUtils.arrayToString(spellsLevels) + ", \"unitsLevels\": " + BinarySerializeUtils.arrayToString(unitsLevels) + ", \"weaponsLevels\": " + BinarySerializeUtils.arrayToString(weaponsLevels) + ", \"islandsLevel\": " + islandsLevel + ", \"unitsCardCounts\": " + BinarySerializeUtils.arrayToString(unitsCardCounts) + ", \"spellsCardCounts\": " + BinarySerializeUtils.arrayToString(spellsCardCounts) + ", \"weaponsCardCounts\": " + BinarySerializeUtils.arrayToString(weaponsCardCounts) + ", \"islandsCardCount\": " + islandsCardCount + ", \"shieldExpirationTime\": " + shieldExpirationTime + ", \"shields\": " + BinarySerializeUtils.arrayToString(shields) + ", \"donatedUnits\": " + BinarySerializeUtils.arrayToString(donatedUnits) + ", \"unitsStorages\": " + BinarySerializeUtils.arrayToString(unitsStorages) + ", \"buildingWeapons\": " + BinarySerializeUtils.arrayToString(buildingWeapons) + ", \"chests\": " + BinarySerializeUtils.arrayToString(chests) + "}";
        }
    }
}
