/*
 * Encodes BoostOpenChest as a 7-byte header plus chestIndex as an int. The header is written last,
 * using the constant 125 and the payload length, which is always 4. deserializeCommand reads the
 * int back, and if the read throws it logs the error and returns null.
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
    ///<p>source:BoostOpenChest.java</p>
    ///</summary>
    public class BoostOpenChestBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public BoostOpenChestBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            BoostOpenChest self = (BoostOpenChest)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeInt(self.chestIndex);

            // Example: the writer at 200 moves to 207, the int brings it to 211, and 211 - 200 - 7
            // = 4.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 125, length);
            // Resetting to the mark leaves the writer after chestIndex, so the next command is
            // appended rather than written over it.
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            BoostOpenChest self = new BoostOpenChest();

            stream.markReaderIndex();
            try
            {
                self.chestIndex = stream.readInt();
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
