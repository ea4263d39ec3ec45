/*
 * Frames a binary command carrying a player's platform and profile ids, a request id, an expected
 * and a new state value, a battle id and a battle type. The serializer reserves a 7-byte header
 * and writes a fixed 27-byte body. It then goes back to fill the header with the constant 4006 and
 * the body length, and restores the writer position. The deserializer starts reading at the first
 * body field, so its caller must already have consumed the header.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
using generated.com.albevex.intercom.messages;
namespace  generated.com.albevex.intercom.messages
{ 
	
	public class CompareAndSetBattleState : BasicCommand{
		/// <summary>
		/// This is the first byte of the body.
		/// </summary>
		public  byte platformId;
		/** @var int */
		public  int profileId;
		/** @var long */
		public  long requestId;
		/** @var short */
		public  short updateState;
		/** @var short */
		public  short expectState;
		/** @var long */
		public  long battleId;
		/** @var short */
		public  short pvpBattleType;
		
		public CompareAndSetBattleState()
		{
		}

		
		public byte getPlatformId(){
		   return platformId;
		}
		
		public void setPlatformId(byte platformId){
    			this.platformId = platformId;
		}

		public int getProfileId(){
		   return profileId;
		}
		
		public void setProfileId(int profileId){
    			this.profileId = profileId;
		}

		public long getRequestId(){
		   return requestId;
		}
		
		public void setRequestId(long requestId){
    			this.requestId = requestId;
		}

		public short getUpdateState(){
		   return updateState;
		}
		
		public void setUpdateState(short updateState){
    			this.updateState = updateState;
		}

		public short getExpectState(){
		   return expectState;
		}
		
		public void setExpectState(short expectState){
    			this.expectState = expectState;
		}

		public long getBattleId(){
		   return battleId;
		}
		
		public void setBattleId(long battleId){
    			this.battleId = battleId;
		}

		public short getPvpBattleType(){
		   return pvpBattleType;
		}
		
		public void setPvpBattleType(short pvpBattleType){
    			this.pvpBattleType = pvpBattleType;
		}
		
		
		
		
		public override string ToString(){
                	return "{\"COMMAND\": \"CompareAndSetBattleState\", \"platformId\": " + platformId + ", \"profileId\": " + profileId + ", \"requestId\": " + requestId + ", \"updateState\": " + BinarySerializeUtils.toString((object)updateState) + ", \"expectState\": " + BinarySerializeUtils.toString((object)expectState) + ", \"battleId\": " + battleId + ", \"pvpBattleType\": " + BinarySerializeUtils.toString((object)pvpBattleType) + "}";
                }
		

		
	}
	public class CompareAndSetBattleStateBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private  BinarySerializer serializer;
		
        public CompareAndSetBattleStateBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(Object objSelf, ChannelBuffer stream)
        {
            CompareAndSetBattleState self = (CompareAndSetBattleState)objSelf;
            // The header is written after the body because it needs the body length, and
            // _startIndex remembers where the header goes.
            int _startIndex = stream.writerIndex();
            // Grows the buffer first so that moving the writer index 7 bytes ahead stays within
            // capacity.
            stream.ensureWritableBytes(7);
            stream.writerIndex(_startIndex + 7);

 // The body is 27 bytes: 1 + 4 + 8 + 2 + 2 + 8 + 2.
 stream.writeByte(self.platformId); stream.writeInt(self.profileId); stream.writeLong(self.requestId); stream.writeShort(self.updateState); stream.writeShort(self.expectState); stream.writeLong(self.battleId); stream.writeShort(self.pvpBattleType); 
            // With this body the result is 27, because the 7 header bytes are subtracted.
            int length = stream.writerIndex() - _startIndex - 7;
            // Marking saves the end of the body so that resetWriterIndex can return there. Without
            // it, the writer would stay just past the header and the next write would overwrite
            // the body.
            stream.markWriterIndex();
            stream.writerIndex(_startIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4006, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            CompareAndSetBattleState self = new CompareAndSetBattleState();
            stream.markReaderIndex();
            try
            {
  // Reads the body fields in write order, starting at the current reader index.
  self.platformId = stream.readByte(); self.profileId = stream.readInt(); self.requestId = stream.readLong(); short _updateState = stream.readShort(); self.updateState = _updateState; short _expectState = stream.readShort(); self.expectState = _expectState; self.battleId = stream.readLong(); short _pvpBattleType = stream.readShort(); self.pvpBattleType = _pvpBattleType;  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                logger.error("self: " + self);
            }

            // Null means the body could not be read, and the caller must handle it.
            return null;
        }
	}
}
