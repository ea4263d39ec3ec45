using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.structures
{
    /// <summary>
    /// Result of a PvP attack. It holds four arrays of nested structures, and each array may be
    /// null when it is written.
    /// </summary>
    public class AttackResultPVPStructure : BasicStructure
    {
        public AttackResultPVPStructure() { }
		public System.Int64 battleId;
		public System.Int32 duration;
		public System.Byte starsCount;
		public System.Int32 enemyCups;
		public UnitDrop[] unitDrops;
		public SpellUse[] spellUsed;
		public BuildingDamage[] buildingDamages;
		public DefenderUse[] defenderUsed;
		public System.Int32 endBattleFrame;
		public System.Int32 seed;
		public System.Int32 hash;
		public System.Byte deckId;

            public System.Int64 getBattleId() { return battleId; }
            public void setBattleId(System.Int64 battleId) { this.battleId = battleId; }
            public System.Int32 getDuration() { return duration; }
            public void setDuration(System.Int32 duration) { this.duration = duration; }
            public System.Byte getStarsCount() { return starsCount; }
            public void setStarsCount(System.Byte starsCount) { this.starsCount = starsCount; }
            public System.Int32 getEnemyCups() { return enemyCups; }
            public void setEnemyCups(System.Int32 enemyCups) { this.enemyCups = enemyCups; }
            public UnitDrop[] getUnitDrops() { return unitDrops; }
            public void setUnitDrops(UnitDrop[] unitDrops) { this.unitDrops = unitDrops; }
            public SpellUse[] getSpellUsed() { return spellUsed; }
            public void setSpellUsed(SpellUse[] spellUsed) { this.spellUsed = spellUsed; }
            public BuildingDamage[] getBuildingDamages() { return buildingDamages; }
            public void setBuildingDamages(BuildingDamage[] buildingDamages) { this.buildingDamages = buildingDamages; }
            public DefenderUse[] getDefenderUsed() { return defenderUsed; }
            public void setDefenderUsed(DefenderUse[] defenderUsed) { this.defenderUsed = defenderUsed; }
            public System.Int32 getEndBattleFrame() { return endBattleFrame; }
            public void setEndBattleFrame(System.Int32 endBattleFrame) { this.endBattleFrame = endBattleFrame; }
            public System.Int32 getSeed() { return seed; }
            public void setSeed(System.Int32 seed) { this.seed = seed; }
            public System.Int32 getHash() { return hash; }
            public void setHash(System.Int32 hash) { this.hash = hash; }
            public System.Byte getDeckId() { return deckId; }
            public void setDeckId(System.Byte deckId) { this.deckId = deckId; }
        public override string ToString() { return "{"
		+ "\"battleId\": " + battleId
		+ ", \"duration\": " + duration
		+ ", \"starsCount\": " + starsCount
		+ ", \"enemyCups\": " + enemyCups
		+ ", \"unitDrops\": " + BinarySerializeUtils.arrayToString(unitDrops as object[])
		+ ", \"spellUsed\": " + BinarySerializeUtils.arrayToString(spellUsed as object[])
		+ ", \"buildingDamages\": " + BinarySerializeUtils.arrayToString(buildingDamages as object[])
		+ ", \"defenderUsed\": " + BinarySerializeUtils.arrayToString(defenderUsed as object[])
		+ ", \"endBattleFrame\": " + endBattleFrame
		+ ", \"seed\": " + seed
		+ ", \"hash\": " + hash
		+ ", \"deckId\": " + deckId
		+ "}"

        ;}
    }
    /// <summary>
    /// Writes the structure with no command header. The field order below is the wire order, and
    /// the deserializer must follow exactly the same sequence.
    /// </summary>
    public class AttackResultPVPStructureBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public AttackResultPVPStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
        
                    AttackResultPVPStructure self = (AttackResultPVPStructure)objSelf;
        
        
        
        //writing battleId
        stream.writeLong(self.battleId);
        
        //writing duration
        stream.writeInt(self.duration);
        
        //writing starsCount
        stream.writeByte(self.starsCount);
        
        //writing enemyCups
        stream.writeInt(self.enemyCups);
        
        //writing unitDrops
        int lengthOfunitDrops = self.unitDrops != null ? self.unitDrops.Length : 0;
        // The count goes out as 16 bits and the reader treats it as unsigned, so up to 65535 items
        // survive the round trip. A null array is written as count 0 and comes back as an empty
        // array, not null.
        stream.writeShort((short)(lengthOfunitDrops & 0xffff));
        if (lengthOfunitDrops > 0) {
        for (int i = 0; i < lengthOfunitDrops; i++) {
        UnitDrop item = self.unitDrops[i];
        // Each item is preceded by a short value of 1. The reader skips this short, so both sides
        // must keep it to stay aligned.
        stream.writeShort(1);
        serializer.getStructureSerializer<UnitDrop,UnitDrop>().serializeStructure(item, stream);
        }
        }
        
        //writing spellUsed
        int lengthOfspellUsed = self.spellUsed != null ? self.spellUsed.Length : 0;
        // Uses the same count rule as unitDrops: 16 bits, with a null array written as 0.
        stream.writeShort((short)(lengthOfspellUsed & 0xffff));
        if (lengthOfspellUsed > 0) {
        for (int i = 0; i < lengthOfspellUsed; i++) {
        SpellUse item = self.spellUsed[i];
        // Per-item marker short, which the reader discards.
        stream.writeShort(1);
        serializer.getStructureSerializer<SpellUse,SpellUse>().serializeStructure(item, stream);
        }
        }
        
        //writing buildingDamages
        int lengthOfbuildingDamages = self.buildingDamages != null ? self.buildingDamages.Length : 0;
        // Uses the same count rule: 16 bits, with a null array written as 0.
        stream.writeShort((short)(lengthOfbuildingDamages & 0xffff));
        if (lengthOfbuildingDamages > 0) {
        for (int i = 0; i < lengthOfbuildingDamages; i++) {
        BuildingDamage item = self.buildingDamages[i];
        // Per-item marker short, which the reader discards.
        stream.writeShort(1);
        serializer.getStructureSerializer<BuildingDamage,BuildingDamage>().serializeStructure(item, stream);
        }
        }
        
        //writing defenderUsed
        int lengthOfdefenderUsed = self.defenderUsed != null ? self.defenderUsed.Length : 0;
        // Uses the same count rule: 16 bits, with a null array written as 0.
        stream.writeShort((short)(lengthOfdefenderUsed & 0xffff));
        if (lengthOfdefenderUsed > 0) {
        for (int i = 0; i < lengthOfdefenderUsed; i++) {
        DefenderUse item = self.defenderUsed[i];
        // Per-item marker short, which the reader discards.
        stream.writeShort(1);
        serializer.getStructureSerializer<DefenderUse,DefenderUse>().serializeStructure(item, stream);
        }
        }
        
        //writing endBattleFrame
        stream.writeInt(self.endBattleFrame);
        
        //writing seed
        stream.writeInt(self.seed);
        
        //writing hash
        stream.writeInt(self.hash);
        
        //writing deckId
        stream.writeByte(self.deckId);
        
        }
        /// <summary>
        /// Reads fields in the same order the serializer writes them. Any exception is logged and
        /// null is returned.
        /// </summary>
        public object deserializeStructure(ChannelBuffer stream)
        {
        
                    AttackResultPVPStructure self = new AttackResultPVPStructure();
        
        
        try
        {
            
        
        //reading battleId
        System.Int64 battleId = stream.readLong();
        self.battleId = battleId;
        
        //reading duration
        System.Int32 duration = stream.readInt();
        self.duration = duration;
        
        //reading starsCount
        System.Byte starsCount = stream.readByte();
        self.starsCount = starsCount;
        
        //reading enemyCups
        System.Int32 enemyCups = stream.readInt();
        self.enemyCups = enemyCups;
        
        //reading unitDrops
        int lengthOfunitDrops = (int)stream.readUnsignedShort();
        UnitDrop[] unitDrops = new UnitDrop[lengthOfunitDrops];
        for (int i = 0; i < lengthOfunitDrops; i++) {
        // Skips the per-item marker short that the writer puts before each element.
        stream.readShort();
        unitDrops[i] = (UnitDrop)serializer.getStructureSerializer<UnitDrop,UnitDrop>().deserializeStructure(stream);
        }
        self.unitDrops = unitDrops;
        
        //reading spellUsed
        int lengthOfspellUsed = (int)stream.readUnsignedShort();
        SpellUse[] spellUsed = new SpellUse[lengthOfspellUsed];
        for (int i = 0; i < lengthOfspellUsed; i++) {
        // Skips the per-item marker short.
        stream.readShort();
        spellUsed[i] = (SpellUse)serializer.getStructureSerializer<SpellUse,SpellUse>().deserializeStructure(stream);
        }
        self.spellUsed = spellUsed;
        
        //reading buildingDamages
        int lengthOfbuildingDamages = (int)stream.readUnsignedShort();
        BuildingDamage[] buildingDamages = new BuildingDamage[lengthOfbuildingDamages];
        for (int i = 0; i < lengthOfbuildingDamages; i++) {
        // Skips the per-item marker short.
        stream.readShort();
        buildingDamages[i] = (BuildingDamage)serializer.getStructureSerializer<BuildingDamage,BuildingDamage>().deserializeStructure(stream);
        }
        self.buildingDamages = buildingDamages;
        
        //reading defenderUsed
        int lengthOfdefenderUsed = (int)stream.readUnsignedShort();
        DefenderUse[] defenderUsed = new DefenderUse[lengthOfdefenderUsed];
        for (int i = 0; i < lengthOfdefenderUsed; i++) {
        // Skips the per-item marker short.
        stream.readShort();
        defenderUsed[i] = (DefenderUse)serializer.getStructureSerializer<DefenderUse,DefenderUse>().deserializeStructure(stream);
        }
        self.defenderUsed = defenderUsed;
        
        //reading endBattleFrame
        System.Int32 endBattleFrame = stream.readInt();
        self.endBattleFrame = endBattleFrame;
        
        //reading seed
        System.Int32 seed = stream.readInt();
        self.seed = seed;
        
        //reading hash
        System.Int32 hash = stream.readInt();
        self.hash = hash;
        
        //reading deckId
        System.Byte deckId = stream.readByte();
        self.deckId = deckId;
        
        
            return self;
        }
        catch (Exception e)
        {
            logger.error("in deserialization: " + e, e);
            logger.error("self: " + self);
        }
        return null;
        }
        /// <summary>
        /// Casts the result of deserializeStructure; a null from a failed read passes through
        /// unchanged.
        /// </summary>
        public object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (AttackResultPVPStructure)this.deserializeStructure(stream);
        }
    }
}
