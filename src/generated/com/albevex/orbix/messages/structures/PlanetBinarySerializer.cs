/*
 * Converts a Planet to and from a flat binary stream, including its nested sector, worker,
 * collector, deck, source, shield, storage, weapon and chest records, which it hands to the
 * serializers that the shared BinarySerializer returns for each element type. serializeStructure
 * writes the fields in a fixed order and deserializeStructure reads them back in exactly that
 * order, so the two methods must change together: adding, removing or reordering a field on one
 * side shifts every later read. Every array goes out as a two-byte count followed by its elements,
 * and an absent array is written as count zero and comes back as an empty array, not null. Each
 * object element is preceded by a two-byte flag. A failure while reading is logged and returns
 * null instead of throwing.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;

    /// <summary>
    /// Both fields are set once in the constructor and never changed afterwards, so no state
    /// carries over from one call to the next.
    /// </summary>
    public class PlanetBinarySerializer : IStructureSerializer {
        private Logger logger;
        /// <summary>
        /// Queried again for every nested element, not once per call. The type arguments choose the
        /// serializer whose byte layout must match what this class writes and reads.
        /// </summary>
        private BinarySerializer serializer;
        public PlanetBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        /// <summary>
        /// objSelf must be a Planet, or the cast throws before anything is written. A null objSelf
        /// passes the cast and then fails on the first field access. Bytes go straight into stream
        /// with no rollback, so a throw from a nested serializer leaves a partly written Planet in
        /// the buffer.
        /// </summary>
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Planet self = (com.albevex.orbix.messages.structures.Planet) objSelf;
            // A null array and an empty array both give count zero, so the reader cannot tell them
            // apart.
            int sectorsSize = (self.sectors != null) ? self.sectors.Length : 0;
            // The count is masked to 16 bits and cast to short, and the reader takes it back with
            // readUnsignedShort, so lengths from 32768 to 65535 survive the sign change. For
            // example, 40000 is 0x9C40, which is written as the short -25536 and read back as
            // 40000.
            stream.writeShort((short)(sectorsSize & 0xffff));
            if(sectorsSize > 0) {
                for (int i = 0; i < sectorsSize; i++) {
                    com.albevex.orbix.messages.structures.Sector value = self.sectors[i];
                    // Sector entries may be null. Flag 1 means a full Sector follows, and flag 0
                    // means nothing follows and the reader stores null at that index. Three
                    // sectors with the middle one null are written as count 3, then flag 1 and a
                    // Sector, then flag 0, then flag 1 and a Sector.
                    if (value != null) {
                        stream.writeShort(1);
                        // The nested serializer writes into the same stream, so the Sector's bytes
                        // sit inline right after its flag with no length prefix of their own.
                        serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().serializeStructure(
                            value, stream);
                    } else {
                        stream.writeShort(0);
                    }
                }
            }
            // Same nullable flag encoding as sectors. islandsLayer1 also holds Sector records.
            int islandsLayer1Size = (self.islandsLayer1 != null) ? self.islandsLayer1.Length : 0;
            stream.writeShort((short)(islandsLayer1Size & 0xffff));
            if(islandsLayer1Size > 0) {
                for (int i = 0; i < islandsLayer1Size; i++) {
                    com.albevex.orbix.messages.structures.Sector value = self.islandsLayer1[i];
                    if (value != null) {
                        stream.writeShort(1);
                        serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().serializeStructure(
                            value, stream);
                    } else {
                        stream.writeShort(0);
                    }
                }
            }
            // undergroundBuildings is the third Sector array and uses the same nullable flag
            // encoding.
            int undergroundBuildingsSize = (self.undergroundBuildings != null) ? self.undergroundBuildings.Length : 0;
            stream.writeShort((short)(undergroundBuildingsSize & 0xffff));
            if(undergroundBuildingsSize > 0) {
                for (int i = 0; i < undergroundBuildingsSize; i++) {
                    com.albevex.orbix.messages.structures.Sector value = self.undergroundBuildings[i];
                    if (value != null) {
                        stream.writeShort(1);
                        serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().serializeStructure(
                            value, stream);
                    } else {
                        stream.writeShort(0);
                    }
                }
            }
            // Unlike the Sector arrays, this loop writes flag 1 for every element without a null
            // check and passes each element to the Worker serializer as it is. The reader skips
            // the flag and always decodes a Worker.
            int workersSize = (self.workers != null) ? self.workers.Length : 0;
            stream.writeShort((short)(workersSize & 0xffff));
            if(workersSize > 0) {
                for (int i = 0; i < workersSize; i++) {
                    com.albevex.orbix.messages.structures.Worker value = self.workers[i];
                    // The constant flag keeps the per-element layout the same as in the nullable
                    // arrays: two bytes, then the record.
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Worker, com.albevex.orbix.messages.structures.Worker>().serializeStructure(
                        value, stream);
                }
            }
            // Same always-present encoding as workers: flag 1, then the ResourceCollector record.
            int resourceCollectorsSize = (self.resourceCollectors != null) ? self.resourceCollectors.Length : 0;
            stream.writeShort((short)(resourceCollectorsSize & 0xffff));
            if(resourceCollectorsSize > 0) {
                for (int i = 0; i < resourceCollectorsSize; i++) {
                    com.albevex.orbix.messages.structures.ResourceCollector value = self.resourceCollectors[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.ResourceCollector, com.albevex.orbix.messages.structures.ResourceCollector>().serializeStructure(
                        value, stream);
                }
            }
            // Same always-present encoding: flag 1, then a BattleDeck record.
            int battleDecksSize = (self.battleDecks != null) ? self.battleDecks.Length : 0;
            stream.writeShort((short)(battleDecksSize & 0xffff));
            if(battleDecksSize > 0) {
                for (int i = 0; i < battleDecksSize; i++) {
                    com.albevex.orbix.messages.structures.BattleDeck value = self.battleDecks[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.BattleDeck, com.albevex.orbix.messages.structures.BattleDeck>().serializeStructure(
                        value, stream);
                }
            }
            // A single int between two arrays. The reader takes it at the same point, right after
            // battleDecks, so its position is part of the format.
            stream.writeInt(self.lastActivateCoreTime);
            // Same always-present encoding: flag 1, then an UndergroundSource record.
            int undergroundSourcesSize = (self.undergroundSources != null) ? self.undergroundSources.Length : 0;
            stream.writeShort((short)(undergroundSourcesSize & 0xffff));
            if(undergroundSourcesSize > 0) {
                for (int i = 0; i < undergroundSourcesSize; i++) {
                    com.albevex.orbix.messages.structures.UndergroundSource value = self.undergroundSources[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.UndergroundSource, com.albevex.orbix.messages.structures.UndergroundSource>().serializeStructure(
                        value, stream);
                }
            }
            // Primitive arrays have no per-element flag: the count is followed directly by one
            // byte per entry. For example, spellsLevels of length 4 takes 2 + 4 = 6 bytes.
            int spellsLevelsSize = (self.spellsLevels != null) ? self.spellsLevels.Length : 0;
            stream.writeShort((short)(spellsLevelsSize & 0xffff));
            if(spellsLevelsSize > 0) {
                for (int i = 0; i < spellsLevelsSize; i++) {
                    byte value = self.spellsLevels[i];
                    stream.writeByte(value);
                }
            }
            int unitsLevelsSize = (self.unitsLevels != null) ? self.unitsLevels.Length : 0;
            stream.writeShort((short)(unitsLevelsSize & 0xffff));
            if(unitsLevelsSize > 0) {
                for (int i = 0; i < unitsLevelsSize; i++) {
                    byte value = self.unitsLevels[i];
                    stream.writeByte(value);
                }
            }
            int weaponsLevelsSize = (self.weaponsLevels != null) ? self.weaponsLevels.Length : 0;
            stream.writeShort((short)(weaponsLevelsSize & 0xffff));
            if(weaponsLevelsSize > 0) {
                for (int i = 0; i < weaponsLevelsSize; i++) {
                    byte value = self.weaponsLevels[i];
                    stream.writeByte(value);
                }
            }
            // A single byte placed between weaponsLevels and unitsCardCounts.
            stream.writeByte(self.islandsLevel);
            // int arrays use the same count-then-values pattern, with four bytes per value. An
            // array of three ints takes 2 + 12 = 14 bytes.
            int unitsCardCountsSize = (self.unitsCardCounts != null) ? self.unitsCardCounts.Length : 0;
            stream.writeShort((short)(unitsCardCountsSize & 0xffff));
            if(unitsCardCountsSize > 0) {
                for (int i = 0; i < unitsCardCountsSize; i++) {
                    int value = self.unitsCardCounts[i];
                    stream.writeInt(value);
                }
            }
            int spellsCardCountsSize = (self.spellsCardCounts != null) ? self.spellsCardCounts.Length : 0;
            stream.writeShort((short)(spellsCardCountsSize & 0xffff));
            if(spellsCardCountsSize > 0) {
                for (int i = 0; i < spellsCardCountsSize; i++) {
                    int value = self.spellsCardCounts[i];
                    stream.writeInt(value);
                }
            }
            int weaponsCardCountsSize = (self.weaponsCardCounts != null) ? self.weaponsCardCounts.Length : 0;
            stream.writeShort((short)(weaponsCardCountsSize & 0xffff));
            if(weaponsCardCountsSize > 0) {
                for (int i = 0; i < weaponsCardCountsSize; i++) {
                    int value = self.weaponsCardCounts[i];
                    stream.writeInt(value);
                }
            }
            // Two scalar ints back to back. The reader expects islandsCardCount first, then
            // shieldExpirationTime.
            stream.writeInt(self.islandsCardCount);
            stream.writeInt(self.shieldExpirationTime);
            // Same always-present encoding: flag 1, then a Shield record.
            int shieldsSize = (self.shields != null) ? self.shields.Length : 0;
            stream.writeShort((short)(shieldsSize & 0xffff));
            if(shieldsSize > 0) {
                for (int i = 0; i < shieldsSize; i++) {
                    com.albevex.orbix.messages.structures.Shield value = self.shields[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Shield, com.albevex.orbix.messages.structures.Shield>().serializeStructure(
                        value, stream);
                }
            }
            // Plain int array: the count, then one int per entry, with no flags.
            int donatedUnitsSize = (self.donatedUnits != null) ? self.donatedUnits.Length : 0;
            stream.writeShort((short)(donatedUnitsSize & 0xffff));
            if(donatedUnitsSize > 0) {
                for (int i = 0; i < donatedUnitsSize; i++) {
                    int value = self.donatedUnits[i];
                    stream.writeInt(value);
                }
            }
            // Same always-present encoding: flag 1, then a UnitsStorage record.
            int unitsStoragesSize = (self.unitsStorages != null) ? self.unitsStorages.Length : 0;
            stream.writeShort((short)(unitsStoragesSize & 0xffff));
            if(unitsStoragesSize > 0) {
                for (int i = 0; i < unitsStoragesSize; i++) {
                    com.albevex.orbix.messages.structures.UnitsStorage value = self.unitsStorages[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.UnitsStorage, com.albevex.orbix.messages.structures.UnitsStorage>().serializeStructure(
                        value, stream);
                }
            }
            // Same always-present encoding: flag 1, then a BuildingWeapon record.
            int buildingWeaponsSize = (self.buildingWeapons != null) ? self.buildingWeapons.Length : 0;
            stream.writeShort((short)(buildingWeaponsSize & 0xffff));
            if(buildingWeaponsSize > 0) {
                for (int i = 0; i < buildingWeaponsSize; i++) {
                    com.albevex.orbix.messages.structures.BuildingWeapon value = self.buildingWeapons[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.BuildingWeapon, com.albevex.orbix.messages.structures.BuildingWeapon>().serializeStructure(
                        value, stream);
                }
            }
            // chests is the last field, so whatever the caller writes next starts right after the
            // final ChestInfo.
            int chestsSize = (self.chests != null) ? self.chests.Length : 0;
            stream.writeShort((short)(chestsSize & 0xffff));
            if(chestsSize > 0) {
                for (int i = 0; i < chestsSize; i++) {
                    com.albevex.orbix.messages.structures.ChestInfo value = self.chests[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<com.albevex.orbix.messages.structures.ChestInfo, com.albevex.orbix.messages.structures.ChestInfo>().serializeStructure(
                        value, stream);
                }
            }
        }
        /// <summary>
        /// Creates a new Planet and fills each field as soon as its bytes are read. If a read
        /// throws partway, the object logged in the catch holds every field up to the failure and
        /// defaults after it. Returns null instead of rethrowing, so callers must check the result.
        /// </summary>
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Planet self = new com.albevex.orbix.messages.structures.Planet();
            try {
                // readUnsignedShort yields 0 to 65535 and is never negative, so the allocation
                // below cannot get a negative size. Count 0 gives an empty array.
                int sectorsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.Sector[] sectors = new com.albevex.orbix.messages.structures.Sector[sectorsSize];
                for (int i = 0; i < sectorsSize; i++) {
                    // Any nonzero flag counts as present, not only 1. Zero stores null and reads
                    // no further bytes for that element.
                    sectors[i] = (stream.readShort() != 0) 
                    ? (com.albevex.orbix.messages.structures.Sector) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().deserializeStructure(
                            stream)
                    :  null;
                }
                self.sectors = sectors;
                // Read the same way as sectors: the count, then a flag and an optional Sector for
                // each entry.
                int islandsLayer1Size = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.Sector[] islandsLayer1 = new com.albevex.orbix.messages.structures.Sector[islandsLayer1Size];
                for (int i = 0; i < islandsLayer1Size; i++) {
                    islandsLayer1[i] = (stream.readShort() != 0) 
                    ? (com.albevex.orbix.messages.structures.Sector) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().deserializeStructure(
                            stream)
                    :  null;
                }
                self.islandsLayer1 = islandsLayer1;
                // Third Sector array, decoded with the same flag rule.
                int undergroundBuildingsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.Sector[] undergroundBuildings = new com.albevex.orbix.messages.structures.Sector[undergroundBuildingsSize];
                for (int i = 0; i < undergroundBuildingsSize; i++) {
                    undergroundBuildings[i] = (stream.readShort() != 0) 
                    ? (com.albevex.orbix.messages.structures.Sector) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Sector, com.albevex.orbix.messages.structures.Sector>().deserializeStructure(
                            stream)
                    :  null;
                }
                self.undergroundBuildings = undergroundBuildings;
                int workersSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.Worker[] workers = new com.albevex.orbix.messages.structures.Worker[workersSize];
                for (int i = 0; i < workersSize; i++) {
                    // The flag is read and discarded, and a Worker is always decoded next whatever
                    // the flag holds. This matches the writer, which always emits 1.
                    stream.readShort();
                    workers[i] = (com.albevex.orbix.messages.structures.Worker) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Worker, com.albevex.orbix.messages.structures.Worker>().deserializeStructure(
                            stream);
                }
                self.workers = workers;
                int resourceCollectorsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.ResourceCollector[] resourceCollectors = new com.albevex.orbix.messages.structures.ResourceCollector[resourceCollectorsSize];
                for (int i = 0; i < resourceCollectorsSize; i++) {
                    // Flag discarded, then a ResourceCollector is always decoded.
                    stream.readShort();
                    resourceCollectors[i] = (com.albevex.orbix.messages.structures.ResourceCollector) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.ResourceCollector, com.albevex.orbix.messages.structures.ResourceCollector>().deserializeStructure(
                            stream);
                }
                self.resourceCollectors = resourceCollectors;
                int battleDecksSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.BattleDeck[] battleDecks = new com.albevex.orbix.messages.structures.BattleDeck[battleDecksSize];
                for (int i = 0; i < battleDecksSize; i++) {
                    // Flag discarded, then a BattleDeck is always decoded.
                    stream.readShort();
                    battleDecks[i] = (com.albevex.orbix.messages.structures.BattleDeck) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.BattleDeck, com.albevex.orbix.messages.structures.BattleDeck>().deserializeStructure(
                            stream);
                }
                self.battleDecks = battleDecks;
                // Read here, between battleDecks and undergroundSources, to match where the writer
                // put it.
                self.lastActivateCoreTime = stream.readInt();
                int undergroundSourcesSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.UndergroundSource[] undergroundSources = new com.albevex.orbix.messages.structures.UndergroundSource[undergroundSourcesSize];
                for (int i = 0; i < undergroundSourcesSize; i++) {
                    // Flag discarded, then an UndergroundSource is always decoded.
                    stream.readShort();
                    undergroundSources[i] = (com.albevex.orbix.messages.structures.UndergroundSource) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.UndergroundSource, com.albevex.orbix.messages.structures.UndergroundSource>().deserializeStructure(
                            stream);
                }
                self.undergroundSources = undergroundSources;
                int spellsLevelsSize = stream.readUnsignedShort();
                // One raw byte per entry with no flag, mirroring the writer's writeByte loop.
                byte[] spellsLevels = new byte[spellsLevelsSize];
                for (int i = 0; i < spellsLevelsSize; i++) {
                    spellsLevels[i] = stream.readByte();
                }
                self.spellsLevels = spellsLevels;
                int unitsLevelsSize = stream.readUnsignedShort();
                byte[] unitsLevels = new byte[unitsLevelsSize];
                for (int i = 0; i < unitsLevelsSize; i++) {
                    unitsLevels[i] = stream.readByte();
                }
                self.unitsLevels = unitsLevels;
                int weaponsLevelsSize = stream.readUnsignedShort();
                byte[] weaponsLevels = new byte[weaponsLevelsSize];
                for (int i = 0; i < weaponsLevelsSize; i++) {
                    weaponsLevels[i] = stream.readByte();
                }
                self.weaponsLevels = weaponsLevels;
                // Single byte, taken right after the weaponsLevels array.
                self.islandsLevel = stream.readByte();
                int unitsCardCountsSize = stream.readUnsignedShort();
                int[] unitsCardCounts = new int[unitsCardCountsSize];
                for (int i = 0; i < unitsCardCountsSize; i++) {
                    unitsCardCounts[i] = stream.readInt();
                }
                self.unitsCardCounts = unitsCardCounts;
                int spellsCardCountsSize = stream.readUnsignedShort();
                int[] spellsCardCounts = new int[spellsCardCountsSize];
                for (int i = 0; i < spellsCardCountsSize; i++) {
                    spellsCardCounts[i] = stream.readInt();
                }
                self.spellsCardCounts = spellsCardCounts;
                int weaponsCardCountsSize = stream.readUnsignedShort();
                int[] weaponsCardCounts = new int[weaponsCardCountsSize];
                for (int i = 0; i < weaponsCardCountsSize; i++) {
                    weaponsCardCounts[i] = stream.readInt();
                }
                self.weaponsCardCounts = weaponsCardCounts;
                // Order matters here. If these two reads were swapped on one side only,
                // islandsCardCount and shieldExpirationTime would silently exchange values.
                self.islandsCardCount = stream.readInt();
                self.shieldExpirationTime = stream.readInt();
                int shieldsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.Shield[] shields = new com.albevex.orbix.messages.structures.Shield[shieldsSize];
                for (int i = 0; i < shieldsSize; i++) {
                    // Flag discarded, then a Shield is always decoded.
                    stream.readShort();
                    shields[i] = (com.albevex.orbix.messages.structures.Shield) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Shield, com.albevex.orbix.messages.structures.Shield>().deserializeStructure(
                            stream);
                }
                self.shields = shields;
                int donatedUnitsSize = stream.readUnsignedShort();
                int[] donatedUnits = new int[donatedUnitsSize];
                for (int i = 0; i < donatedUnitsSize; i++) {
                    donatedUnits[i] = stream.readInt();
                }
                self.donatedUnits = donatedUnits;
                int unitsStoragesSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.UnitsStorage[] unitsStorages = new com.albevex.orbix.messages.structures.UnitsStorage[unitsStoragesSize];
                for (int i = 0; i < unitsStoragesSize; i++) {
                    // Flag discarded, then a UnitsStorage is always decoded.
                    stream.readShort();
                    unitsStorages[i] = (com.albevex.orbix.messages.structures.UnitsStorage) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.UnitsStorage, com.albevex.orbix.messages.structures.UnitsStorage>().deserializeStructure(
                            stream);
                }
                self.unitsStorages = unitsStorages;
                int buildingWeaponsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.BuildingWeapon[] buildingWeapons = new com.albevex.orbix.messages.structures.BuildingWeapon[buildingWeaponsSize];
                for (int i = 0; i < buildingWeaponsSize; i++) {
                    // Flag discarded, then a BuildingWeapon is always decoded.
                    stream.readShort();
                    buildingWeapons[i] = (com.albevex.orbix.messages.structures.BuildingWeapon) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.BuildingWeapon, com.albevex.orbix.messages.structures.BuildingWeapon>().deserializeStructure(
                            stream);
                }
                self.buildingWeapons = buildingWeapons;
                int chestsSize = stream.readUnsignedShort();
                com.albevex.orbix.messages.structures.ChestInfo[] chests = new com.albevex.orbix.messages.structures.ChestInfo[chestsSize];
                for (int i = 0; i < chestsSize; i++) {
                    // Flag discarded, then a ChestInfo is always decoded.
                    stream.readShort();
                    chests[i] = (com.albevex.orbix.messages.structures.ChestInfo) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.ChestInfo, com.albevex.orbix.messages.structures.ChestInfo>().deserializeStructure(
                            stream);
                }
                self.chests = chests;
                // Reached only when every field has been read.
                return self;
            }
            catch(Exception ex) {
                // Logs the exception text first, then the partly filled Planet as text.
                logger.error("in deserialization: " + ex.ToString(), ex);
                logger.error("self: " + self);
            }
            // Null signals failure. The code does not rewind stream, so its read position stays
            // wherever the failed read left it.
            return null;
        }
        /// <summary>
        /// Gives the same result as deserializeStructure, only cast to Planet. A null result passes
        /// through the cast unchanged.
        /// </summary>
        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (com.albevex.orbix.messages.structures.Planet) deserializeStructure(stream);
        }
   }
}
