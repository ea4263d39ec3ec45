/*
 * Encodes TopClansRequest_Twin as a 7-byte header plus one byte for season. The header is
 * back-filled using the constant 96 and the payload length, which is always 1. deserializeCommand
 * reads that byte back, and on an exception it logs the error and returns null.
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
    ///<p>source:TopClansRequest_Twin.java</p>
    ///</summary>
    public class TopClansRequest_TwinBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public TopClansRequest_TwinBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            TopClansRequest_Twin self = (TopClansRequest_Twin)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeByte((byte) (self.season ? 0xFF : 0x00));

            // Example: the writer at 20 moves to 27, the flag byte brings it to 28, and 28 - 20 -
            // 7 = 1.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 96, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            TopClansRequest_Twin self = new TopClansRequest_Twin();

            stream.markReaderIndex();
            try
            {
                // Any nonzero byte reads as true, so both 0xFF and, for example, 0x01 decode to
                // season = true; only 0x00 gives false.
                self.season = stream.readByte() != 0;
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
