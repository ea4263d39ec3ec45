/*
 * Encodes BoostRemoveObstacle as a 7-byte header followed by layer and sectorId as one byte each,
 * so the payload length passed with the constant 27 is always 2. deserializeCommand reads the two
 * bytes in the same order, and if either read throws it logs the error and returns null.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.messages.client;


namespace generated.com.albevex.orbix.messages.client {
    ///<summary>
    ///<p>source:BoostRemoveObstacle.java</p>
    ///</summary>
    public class BoostRemoveObstacleBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public BoostRemoveObstacleBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            BoostRemoveObstacle self = (BoostRemoveObstacle)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            // Ensures the header slot exists, then skips it; the header is written there only once
            // the payload is done.
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);

            // Example: from writer index 0, the payload ends at 9, and 9 - 0 - 7 = 2.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 27, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            BoostRemoveObstacle self = new BoostRemoveObstacle();

            stream.markReaderIndex();
            try
            {
                // layer must be read before sectorId to match the write order.
                byte layer = stream.readByte();
                self.layer = layer;
                self.sectorId = stream.readByte();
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
