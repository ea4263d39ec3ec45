/*
 * Clan-server request carrying a clan's description, emblem bytes, short type and join rating,
 * exposed as public fields with getter/setter pairs.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ChangeClanInfoRequest : BasicCommand
    {
        public string description;
        /// <summary>
        /// May be null; the serializer then writes a zero count, so the decoded request gets an
        /// empty array rather than null.
        /// </summary>
        public byte[] emblem;
        public short type;
        public int joinRating;
        
    
        public ChangeClanInfoRequest()
            : base()
        {        
        }
    
        public string getDescription()
        {
            return description;
        }
        
        public void setDescription(string description)
        {
            this.description = description;
        }
        public byte[] getEmblem()
        {
            return emblem;
        }
        
        public void setEmblem(byte[] emblem)
        {
            this.emblem = emblem;
        }
        public short getType()
        {
            return type;
        }
        
        public void setType(short type)
        {
            this.type = type;
        }
        public int getJoinRating()
        {
            return joinRating;
        }
        
        public void setJoinRating(int joinRating)
        {
            this.joinRating = joinRating;
        }
    
        override public string ToString()
        {
            // Builds a JSON-like log line; the emblem goes through arrayToString, while the
            // description and the short type go through toString.
            return "{\"COMMAND\": \"ChangeClanInfoRequest\", \"description\": " + BinarySerializeUtils.toString(description) + ", \"emblem\": " + BinarySerializeUtils.arrayToString(emblem) + ", \"type\": " + BinarySerializeUtils.toString(type) + ", \"joinRating\": " + joinRating + "}";
        }
    }
}
