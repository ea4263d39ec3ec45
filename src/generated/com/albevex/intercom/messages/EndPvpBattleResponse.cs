/*
 * Frames a binary command carrying a player's profile and platform ids, a request id, a battle id,
 * a chest type id and a cups count. The serializer reserves 7 header bytes and writes a 29-byte
 * body. It then rewinds to fill the header with the constant 4004 and the body length, and
 * restores the writer position. The deserializer reads the body fields back in the same order.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
using generated.com.albevex.intercom.messages;
namespace  generated.com.albevex.intercom.messages
{ 
	
	public class EndPvpBattleResponse : BasicCommand{
		/** @var int */
		public  int profileId;
		/// <summary>
		/// Sits second on the wire, after profileId, which is the reverse of the order in
		/// CompareAndSetBattleState.
		/// </summary>
		public  byte platformId;
		/** @var long */
		public  long requestId;
		/** @var long */
		public  long battleId;
		/** @var int */
		public  int chestTypeId;
		/** @var int */
		public  int cups;
		
		public EndPvpBattleResponse()
		{
		}

		
		public int getProfileId(){
		   return profileId;
		}
		
		public void setProfileId(int profileId){
    			this.profileId = profileId;
		}

		public byte getPlatformId(){
		   return platformId;
		}
		
		public void setPlatformId(byte platformId){
    			this.platformId = platformId;
		}

		public long getRequestId(){
		   return requestId;
		}
		
		public void setRequestId(long requestId){
    			this.requestId = requestId;
		}

		public long getBattleId(){
		   return battleId;
		}
		
		public void setBattleId(long battleId){
    			this.battleId = battleId;
		}

		public int getChestTypeId(){
		   return chestTypeId;
		}
		
		public void setChestTypeId(int chestTypeId){
    			this.chestTypeId = chestTypeId;
		}

		public int getCups(){
		   return cups;
		}
		
		public void setCups(int cups){
    			this.cups = cups;
		}
		
		
		
		
		public override string ToString(){
                	return "{\"COMMAND\": \"EndPvpBattleResponse\", \"profileId\": " + profileId + ", \"platformId\": " + platformId + ", \"requestId\": " + requestId + ", \"battleId\": " + battleId + ", \"chestTypeId\": " + chestTypeId + ", \"cups\": " + cups + "}";
                }
		

		
	}
	public class EndPvpBattleResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private  BinarySerializer serializer;
		
        public EndPvpBattleResponseBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(Object objSelf, ChannelBuffer stream)
        {
            EndPvpBattleResponse self = (EndPvpBattleResponse)objSelf;
            // Header space is reserved first because its length field is known only after the body
            // is written.
            int _startIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(_startIndex + 7);

 // The body is 29 bytes: 4 + 1 + 8 + 8 + 4 + 4. So the length below is 29 and the whole command
 // takes 36 bytes.
 stream.writeInt(self.profileId); stream.writeByte(self.platformId); stream.writeLong(self.requestId); stream.writeLong(self.battleId); stream.writeInt(self.chestTypeId); stream.writeInt(self.cups); 
            int length = stream.writerIndex() - _startIndex - 7;
            stream.markWriterIndex();
            // Rewinding to _startIndex makes the header land in the reserved 7 bytes, and
            // resetWriterIndex then returns to the end of the body.
            stream.writerIndex(_startIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4004, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            EndPvpBattleResponse self = new EndPvpBattleResponse();
            stream.markReaderIndex();
            try
            {
  // profileId comes before platformId here, so swapping these two reads would misplace every later
  // field.
  self.profileId = stream.readInt(); self.platformId = stream.readByte(); self.requestId = stream.readLong(); self.battleId = stream.readLong(); self.chestTypeId = stream.readInt(); self.cups = stream.readInt();  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                logger.error("self: " + self);
            }

            // Returns null on any read failure, after logging the partly filled response.
            return null;
        }
	}
}
