/*
 * Carries a member id, a unit type, a layer and a sector, and converts them to and from a binary
 * frame with command id 7123. The serializer reserves a 7-byte header and writes one int and three
 * bytes. It then back-fills the header with the body length, which is always 7. The reader takes
 * the same fields in the same order.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.clan.messages
{
    public class DonateTroopRequest : BasicCommand
    {


        public int memberId; //int

        /// <summary>
        /// This and the next two fields are C# bytes, so each holds 0 to 255 and takes one byte on
        /// the wire.
        /// </summary>
        public byte unitTypeId; //byte

        public byte layer; //byte

        public byte sectorId; //byte

        public DonateTroopRequest()
        {
        }
        #region getter setter

        public int getMemberId()
        {
            return memberId;
        }

        public void setMemberId(int memberId)
        {
            this.memberId = memberId;
        }

        public byte getUnitTypeId()
        {
            return unitTypeId;
        }

        public void setUnitTypeId(byte unitTypeId)
        {
            this.unitTypeId = unitTypeId;
        }

        public byte getLayer()
        {
            return layer;
        }

        public void setLayer(byte layer)
        {
            this.layer = layer;
        }

        public byte getSectorId()
        {
            return sectorId;
        }

        public void setSectorId(byte sectorId)
        {
            this.sectorId = sectorId;
        }
        #endregion //end getter setter
        /// <summary>
        /// JSON-shaped log text; every field is a number and is appended directly.
        /// </summary>
        public override string ToString()
        {
            return "{\"COMMAND\": \"DonateTroopRequest\", \"memberId\": "
                + memberId
                + ", \"unitTypeId\": "
                + unitTypeId
                + ", \"layer\": "
                + layer
                + ", \"sectorId\": "
                + sectorId
                + "}";
        }
    }

    public class DonateTroopRequestBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public DonateTroopRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }



        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            DonateTroopRequest self = (DonateTroopRequest)objSelf;
            // Frame start, used to write the header after the body.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            // Move past the reserved header so the body starts after it.
            stream.writerIndex(writerIndex + 7);







            // Body: memberId 4 bytes, then unitTypeId, layer and sectorId at 1 byte each.
            stream.writeInt(self.memberId);
            stream.writeByte(self.unitTypeId);
            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);

            // 4+1+1+1 = 7 bytes of body.
            int length = stream.writerIndex() - writerIndex - 7;
            // Save the end, write the header at the start, then restore the end for later writes.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 7123, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            DonateTroopRequest self = new DonateTroopRequest();
            stream.markReaderIndex();

            try
            {







                // Read in write order: the int comes first, then the three single bytes.
                self.memberId = stream.readInt();


                self.unitTypeId = stream.readByte();


                self.layer = stream.readByte();


                self.sectorId = stream.readByte();

                return self;
            }
            catch (Exception e)
            {
                // Any read error is logged with the partly filled request, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}
