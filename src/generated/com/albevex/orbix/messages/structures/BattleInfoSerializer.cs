using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.structures
{
    /// <summary>
    /// One battle history entry, combining enemy details with the battle's outcome figures.
    /// </summary>
    public class BattleInfo : BasicStructure
    {
        public BattleInfo() { }
		public System.Int64 battleId;
		public System.Int32 start;
		public System.Int32 enemyId;
		public System.String enemyName;
		public System.Int32 enemyCups;
		public System.Int32 enemyExp;
		public System.Int32 enemyClanId;
		public System.String enemyClanName;
		public System.Byte enemyClanEmblem;
		public System.Int32[] lootedResources;
		public System.Int16 damage;
		public System.Int32 deltaCups;
		public System.Byte starsCount;
		public System.Int32[] droppedUnits;
		public System.Int32 appVersion;

            public System.Int64 getBattleId() { return battleId; }
            public void setBattleId(System.Int64 battleId) { this.battleId = battleId; }
            public System.Int32 getStart() { return start; }
            public void setStart(System.Int32 start) { this.start = start; }
            public System.Int32 getEnemyId() { return enemyId; }
            public void setEnemyId(System.Int32 enemyId) { this.enemyId = enemyId; }
            public System.String getEnemyName() { return enemyName; }
            public void setEnemyName(System.String enemyName) { this.enemyName = enemyName; }
            public System.Int32 getEnemyCups() { return enemyCups; }
            public void setEnemyCups(System.Int32 enemyCups) { this.enemyCups = enemyCups; }
            public System.Int32 getEnemyExp() { return enemyExp; }
            public void setEnemyExp(System.Int32 enemyExp) { this.enemyExp = enemyExp; }
            public System.Int32 getEnemyClanId() { return enemyClanId; }
            public void setEnemyClanId(System.Int32 enemyClanId) { this.enemyClanId = enemyClanId; }
            public System.String getEnemyClanName() { return enemyClanName; }
            public void setEnemyClanName(System.String enemyClanName) { this.enemyClanName = enemyClanName; }
            public System.Byte getEnemyClanEmblem() { return enemyClanEmblem; }
            public void setEnemyClanEmblem(System.Byte enemyClanEmblem) { this.enemyClanEmblem = enemyClanEmblem; }
            public System.Int32[] getLootedResources() { return lootedResources; }
            public void setLootedResources(System.Int32[] lootedResources) { this.lootedResources = lootedResources; }
            public System.Int16 getDamage() { return damage; }
            public void setDamage(System.Int16 damage) { this.damage = damage; }
            public System.Int32 getDeltaCups() { return deltaCups; }
            public void setDeltaCups(System.Int32 deltaCups) { this.deltaCups = deltaCups; }
            public System.Byte getStarsCount() { return starsCount; }
            public void setStarsCount(System.Byte starsCount) { this.starsCount = starsCount; }
            public System.Int32[] getDroppedUnits() { return droppedUnits; }
            public void setDroppedUnits(System.Int32[] droppedUnits) { this.droppedUnits = droppedUnits; }
            public System.Int32 getAppVersion() { return appVersion; }
            public void setAppVersion(System.Int32 appVersion) { this.appVersion = appVersion; }
        public override string ToString() { return "{"
		+ "\"battleId\": " + battleId
		+ ", \"start\": " + start
		+ ", \"enemyId\": " + enemyId
		+ ", \"enemyName\": " + BinarySerializeUtils.toString(enemyName)
		+ ", \"enemyCups\": " + enemyCups
		+ ", \"enemyExp\": " + enemyExp
		+ ", \"enemyClanId\": " + enemyClanId
		+ ", \"enemyClanName\": " + BinarySerializeUtils.toString(enemyClanName)
		+ ", \"enemyClanEmblem\": " + enemyClanEmblem
		+ ", \"lootedResources\": " + BinarySerializeUtils.arrayToString(lootedResources)
		+ ", \"damage\": " + damage
		+ ", \"deltaCups\": " + deltaCups
		+ ", \"starsCount\": " + starsCount
		+ ", \"droppedUnits\": " + BinarySerializeUtils.arrayToString(droppedUnits)
		+ ", \"appVersion\": " + appVersion
		+ "}"

        ;}
    }
    /// <summary>
    /// Wire layout follows the field order below. Strings go out through writeUTF, and int arrays
    /// are written as a 16-bit count followed by raw ints.
    /// </summary>
    public class BattleInfoBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public BattleInfoBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
        
                    BattleInfo self = (BattleInfo)objSelf;
        
        
        
        //writing battleId
        stream.writeLong(self.battleId);
        
        //writing start
        stream.writeInt(self.start);
        
        //writing enemyId
        stream.writeInt(self.enemyId);
        
        //writing enemyName
        BinarySerializeUtils.writeUTF(stream, self.enemyName);
        
        //writing enemyCups
        stream.writeInt(self.enemyCups);
        
        //writing enemyExp
        stream.writeInt(self.enemyExp);
        
        //writing enemyClanId
        stream.writeInt(self.enemyClanId);
        
        //writing enemyClanName
        BinarySerializeUtils.writeUTF(stream, self.enemyClanName);
        
        //writing enemyClanEmblem
        stream.writeByte(self.enemyClanEmblem);
        
        //writing lootedResources
        int lengthOflootedResources = self.lootedResources != null ? self.lootedResources.Length : 0;
        // Unlike the structure arrays, int elements carry no marker short. Example: three
        // resources take 2 + 3*4 = 14 bytes.
        stream.writeShort((short)(lengthOflootedResources & 0xffff));
        if (lengthOflootedResources > 0) {
        for (int i = 0; i < lengthOflootedResources; i++) {
        int item = self.lootedResources[i];
        
        stream.writeInt(item);
        
        }
        }
        
        //writing damage
        stream.writeShort(self.damage);
        
        //writing deltaCups
        stream.writeInt(self.deltaCups);
        
        //writing starsCount
        stream.writeByte(self.starsCount);
        
        //writing droppedUnits
        int lengthOfdroppedUnits = self.droppedUnits != null ? self.droppedUnits.Length : 0;
        // Same layout as lootedResources: the count, then 4 bytes per element. A null array is
        // written as 0.
        stream.writeShort((short)(lengthOfdroppedUnits & 0xffff));
        if (lengthOfdroppedUnits > 0) {
        for (int i = 0; i < lengthOfdroppedUnits; i++) {
        int item = self.droppedUnits[i];
        
        stream.writeInt(item);
        
        }
        }
        
        //writing appVersion
        stream.writeInt(self.appVersion);
        
        }
        /// <summary>
        /// Reads in the same order as serializeStructure. Any exception is logged and null is
        /// returned.
        /// </summary>
        public object deserializeStructure(ChannelBuffer stream)
        {
        
                    BattleInfo self = new BattleInfo();
        
        
        try
        {
            
        
        //reading battleId
        System.Int64 battleId = stream.readLong();
        self.battleId = battleId;
        
        //reading start
        System.Int32 start = stream.readInt();
        self.start = start;
        
        //reading enemyId
        System.Int32 enemyId = stream.readInt();
        self.enemyId = enemyId;
        
        //reading enemyName
        self.enemyName = BinarySerializeUtils.readUTF(stream);
        
        //reading enemyCups
        System.Int32 enemyCups = stream.readInt();
        self.enemyCups = enemyCups;
        
        //reading enemyExp
        System.Int32 enemyExp = stream.readInt();
        self.enemyExp = enemyExp;
        
        //reading enemyClanId
        System.Int32 enemyClanId = stream.readInt();
        self.enemyClanId = enemyClanId;
        
        //reading enemyClanName
        self.enemyClanName = BinarySerializeUtils.readUTF(stream);
        
        //reading enemyClanEmblem
        System.Byte enemyClanEmblem = stream.readByte();
        self.enemyClanEmblem = enemyClanEmblem;
        
        //reading lootedResources
        int lengthOflootedResources = (int)stream.readUnsignedShort();
        int[] lootedResources = new int[lengthOflootedResources];
        for (int i = 0; i < lengthOflootedResources; i++) {
        
        lootedResources[i] = stream.readInt();
        
        }
        self.lootedResources = lootedResources;
        
        //reading damage
        System.Int16 damage = stream.readShort();
        self.damage = damage;
        
        //reading deltaCups
        System.Int32 deltaCups = stream.readInt();
        self.deltaCups = deltaCups;
        
        //reading starsCount
        System.Byte starsCount = stream.readByte();
        self.starsCount = starsCount;
        
        //reading droppedUnits
        int lengthOfdroppedUnits = (int)stream.readUnsignedShort();
        int[] droppedUnits = new int[lengthOfdroppedUnits];
        for (int i = 0; i < lengthOfdroppedUnits; i++) {
        
        droppedUnits[i] = stream.readInt();
        
        }
        self.droppedUnits = droppedUnits;
        
        //reading appVersion
        System.Int32 appVersion = stream.readInt();
        self.appVersion = appVersion;
        
        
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
            return (BattleInfo)this.deserializeStructure(stream);
        }
    }
}
