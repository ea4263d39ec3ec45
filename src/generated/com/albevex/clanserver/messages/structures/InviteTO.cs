/*
 * Carries one clan invitation of four numbers as a fixed 14-byte binary record. InviteTO holds the
 * fields, and InviteTOBinarySerializer writes and reads them in the order clanId, socialId,
 * profileId, inviteDate. A failed read is logged and returns null.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
namespace  generated.com.albevex.clanserver.messages.structures
{ 
	
	/// <summary>
	/// No field is validated, so any int or short value is carried unchanged.
	/// </summary>
	public class InviteTO : BasicStructure{
		/** @var int */
		public  int clanId;
		/** @var short */
		public  short socialId;
		/** @var int */
		public  int profileId;
		/** @var int */
		public  int inviteDate;
		
		public InviteTO()
		{
		}

		
		public int getClanId(){
		   return clanId;
		}
		
		public void setClanId(int clanId){
    			this.clanId = clanId;
		}

		public short getSocialId(){
		   return socialId;
		}
		
		public void setSocialId(short socialId){
    			this.socialId = socialId;
		}

		public int getProfileId(){
		   return profileId;
		}
		
		public void setProfileId(int profileId){
    			this.profileId = profileId;
		}

		public int getInviteDate(){
		   return inviteDate;
		}
		
		public void setInviteDate(int inviteDate){
    			this.inviteDate = inviteDate;
		}
		
		
		
		
		/// <summary>
		/// All four fields are plain numbers, so none of them needs the BinarySerializeUtils
		/// helpers.
		/// </summary>
		public override string ToString(){
                	return "{\"clanId\": " + clanId + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"inviteDate\": " + inviteDate + "}";
                }
		

		
	}
	public class InviteTOBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private  BinarySerializer serializer;
		
        public InviteTOBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(Object objSelf, ChannelBuffer stream)
        {
            InviteTO self = (InviteTO)objSelf;

 // Byte offsets are clanId 0-3, socialId 4-5, profileId 6-9 and inviteDate 10-13.
 stream.writeInt(self.clanId); stream.writeShort(self.socialId); stream.writeInt(self.profileId); stream.writeInt(self.inviteDate); 
        }

        public Object deserializeStructure(ChannelBuffer stream)
        {
            InviteTO self = new InviteTO();
            try
            {
  // Reads back in the same order. If a read throws partway, the fields read so far appear in the
  // log and the method returns null.
  self.clanId = stream.readInt(); self.socialId = stream.readShort(); self.profileId = stream.readInt(); self.inviteDate = stream.readInt();  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                logger.error("self: " + self);
            }

            // Null here means the invite could not be read.
            return null;
        }

        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            // Casting null yields null, so callers still have to check the result.
            return (InviteTO)deserializeStructure(stream);
        }

	}
}
