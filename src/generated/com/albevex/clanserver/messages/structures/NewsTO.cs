/*
 * Carries one clan news entry as a binary record. NewsTO holds two ints and two strings.
 * NewsTOBinarySerializer writes them as 8 fixed bytes followed by the two strings in writeUTF
 * form, and reads them back in the same order. A failed read is logged with the partly filled
 * entry and returns null.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
namespace  generated.com.albevex.clanserver.messages.structures
{ 
	
	/// <summary>
	/// Nothing here limits string length or checks that the fields agree with each other; values
	/// are carried as given.
	/// </summary>
	public class NewsTO : BasicStructure{
		/** @var int */
		public  int logDate;
		/** @var int */
		public  int publisherProfileId;
		/** @var string */
		public  string publisherName;
		/** @var string */
		public  string text;
		
		public NewsTO()
		{
		}

		
		public int getLogDate(){
		   return logDate;
		}
		
		public void setLogDate(int logDate){
    			this.logDate = logDate;
		}

		public int getPublisherProfileId(){
		   return publisherProfileId;
		}
		
		public void setPublisherProfileId(int publisherProfileId){
    			this.publisherProfileId = publisherProfileId;
		}

		public string getPublisherName(){
		   return publisherName;
		}
		
		public void setPublisherName(string publisherName){
    			this.publisherName = publisherName;
		}

		public string getText(){
		   return text;
		}
		
		public void setText(string text){
    			this.text = text;
		}
		
		
		
		
		/// <summary>
		/// The strings go through BinarySerializeUtils.toString, and the ints print as they are.
		/// </summary>
		public override string ToString(){
                	return "{\"logDate\": " + logDate + ", \"publisherProfileId\": " + publisherProfileId + ", \"publisherName\": " + BinarySerializeUtils.toString(publisherName) + ", \"text\": " + BinarySerializeUtils.toString(text) + "}";
                }
		

		
	}
	public class NewsTOBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private  BinarySerializer serializer;
		
        public NewsTOBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(Object objSelf, ChannelBuffer stream)
        {
            NewsTO self = (NewsTO)objSelf;

 // The two ints take offsets 0-7. The variable-length strings follow back to back, so their order
 // here and in deserializeStructure must match.
 stream.writeInt(self.logDate); stream.writeInt(self.publisherProfileId); BinarySerializeUtils.writeUTF(stream, self.publisherName); BinarySerializeUtils.writeUTF(stream, self.text); 
        }

        public Object deserializeStructure(ChannelBuffer stream)
        {
            NewsTO self = new NewsTO();
            try
            {
  // If reading text fails, publisherName is already set and appears in the logged self.
  self.logDate = stream.readInt(); self.publisherProfileId = stream.readInt(); self.publisherName = BinarySerializeUtils.readUTF(stream); self.text = BinarySerializeUtils.readUTF(stream);  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                logger.error("self: " + self);
            }

            // Returns null instead of throwing, and the reader index stays where the failure
            // happened.
            return null;
        }

        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (NewsTO)deserializeStructure(stream);
        }

	}
}
