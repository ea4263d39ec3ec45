/*
 * Carries the answer to a profile request and converts it to and from a binary frame. The message
 * holds platform, request and battle ids plus a PvpProfileStructure. The serializer writes the
 * three ids and a fixed 1, then hands the structure to the structure serializer obtained from the
 * shared BinarySerializer. It then back-fills the 7-byte header with command id 4002 and the body
 * length. The reader mirrors this: it skips the two-byte value ahead of the structure and
 * delegates the structure itself.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.intercom.messages
{
    public class GetProfileResponse : BasicCommand
    {


        public byte platformId; //byte

        public long requestId; //long

        public long battleId; //long

        /// <summary>
        /// Encoded by the BinarySerializer's structure serializer, so its byte size depends on that
        /// code, not on this class.
        /// </summary>
        public PvpProfileStructure pvpProfileStructure; //PvpProfileStructure

        public GetProfileResponse()
        {
        }
        #region getter setter

        public byte getPlatformId()
        {
            return platformId;
        }

        public void setPlatformId(byte platformId)
        {
            this.platformId = platformId;
        }

        public long getRequestId()
        {
            return requestId;
        }

        public void setRequestId(long requestId)
        {
            this.requestId = requestId;
        }

        public long getBattleId()
        {
            return battleId;
        }

        public void setBattleId(long battleId)
        {
            this.battleId = battleId;
        }

        public PvpProfileStructure getPvpProfileStructure()
        {
            return pvpProfileStructure;
        }

        public void setPvpProfileStructure(PvpProfileStructure pvpProfileStructure)
        {
            this.pvpProfileStructure = pvpProfileStructure;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"GetProfileResponse\", \"platformId\": "
                + platformId
                + ", \"requestId\": "
                + requestId
                + ", \"battleId\": "
                + battleId
                + ", \"pvpProfileStructure\": "
                + BinarySerializeUtils.toString(pvpProfileStructure)
                + "}";
        }
    }

    /// <summary>
    /// Unlike the fixed-field serializers, this one uses the injected BinarySerializer to reach the
    /// structure serializer.
    /// </summary>
    public class GetProfileResponseBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public GetProfileResponseBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            GetProfileResponse self = (GetProfileResponse)objSelf;
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);




            stream.writeByte(self.platformId);
            stream.writeLong(self.requestId);
            stream.writeLong(self.battleId);
            // A constant 1 precedes the structure; the reader discards these two bytes without
            // checking them.
            stream.writeShort(1);
            serializer.getStructureSerializer<PvpProfileStructure, PvpProfileStructure>().serializeStructure(self.pvpProfileStructure, stream);

            // Length covers 1+8+8 = 17 bytes of ids, 2 for the constant, and whatever the
            // structure serializer wrote.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 4002, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            GetProfileResponse self = new GetProfileResponse();
            stream.markReaderIndex();

            try
            {




                self.platformId = stream.readByte();

                self.requestId = stream.readLong();

                self.battleId = stream.readLong();

                // read and ignore columns count
                stream.readShort();
                // The structure serializer's result is cast back to PvpProfileStructure. A type
                // mismatch throws and is handled by the catch below.
                self.pvpProfileStructure = (PvpProfileStructure)serializer.getStructureSerializer<PvpProfileStructure, PvpProfileStructure>().deserializeStructureAndConvert(stream);

                return self;
            }
            catch (Exception e)
            {
                // Failures, including ones from the structure serializer, are logged with the
                // partial message and turned into a null result.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}
