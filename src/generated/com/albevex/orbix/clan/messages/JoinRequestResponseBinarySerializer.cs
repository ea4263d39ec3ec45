/*
 * Writes and reads JoinRequestResponse on a ChannelBuffer. serializeCommand reserves 7 header
 * bytes and writes serviceResult as a short. It then rewinds to fill in the header with the
 * constant 10102 and the payload length, and restores the writer index. deserializeCommand reads
 * the short back, and if the read throws it logs the error and returns null.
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
    ///<p>source:JoinRequestResponse.java</p>
    ///</summary>
    public class JoinRequestResponseBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public JoinRequestResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            JoinRequestResponse self = (JoinRequestResponse)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeShort(self.serviceResult);

            // With only one short written, the payload length is always 2: starting at 50, the
            // writer ends at 59, and 59 - 50 - 7 = 2.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 10102, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            JoinRequestResponse self = new JoinRequestResponse();

            stream.markReaderIndex();
            try
            {
                // commandId and length are not consulted; exactly one short is consumed.
                short serviceResult = stream.readShort();
                self.serviceResult = serviceResult;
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
