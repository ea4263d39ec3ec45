/*
 * Converts JoinRequest commands to and from a ChannelBuffer. serializeCommand reserves room for a
 * header, writes clanId as an int and text through BinarySerializeUtils.writeUTF, then goes back
 * and writes the header with the payload length. deserializeCommand reads the same two fields in
 * the same order, and if any read throws it logs the error and returns null.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.messages;


namespace generated.com.albevex.orbix.clan.messages {
    ///<summary>
    ///<p>source:JoinRequest.java</p>
    ///</summary>
    public class JoinRequestBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public JoinRequestBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            JoinRequest self = (JoinRequest)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            // Reserve 7 bytes for the header, which can only be written once the payload length is
            // known; starting at index 100, for example, the payload begins at 107.
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeInt(self.clanId);
            BinarySerializeUtils.writeUTF(stream, self.text);

            // The payload size leaves out the 7 reserved bytes, so it covers only clanId and the
            // bytes writeUTF produced for text.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 102, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            JoinRequest self = new JoinRequest();

            stream.markReaderIndex();
            try
            {
                self.clanId = stream.readInt();
                self.text = BinarySerializeUtils.readUTF(stream);
                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }
    }

}
