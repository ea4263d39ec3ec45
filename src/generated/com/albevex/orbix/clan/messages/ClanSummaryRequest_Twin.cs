/*
 * Carries a clan id and a scope value and converts them to and from a binary frame with command id
 * 95. The serializer reserves a 7-byte header, writes the two ints, then back-fills the header
 * with the body length. The reader reads the two ints in the same order.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.clan.messages
{
    public class ClanSummaryRequest_Twin : BasicCommand
    {
        public int clanId; //int

        /// <summary>
        /// Plain int with no range check; written and read as four bytes.
        /// </summary>
        public int scope; //int

        public ClanSummaryRequest_Twin()
        {
        }
        #region getter setter

        public int getClanId()
        {
            return clanId;
        }

        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        public int getScope()
        {
            return scope;
        }

        public void setScope(int scope)
        {
            this.scope = scope;
        }
        #endregion //end getter setter
        public override string ToString()
        {
            return "{\"COMMAND\": \"ClanSummaryRequest_Twin\", \"clanId\": "
                + clanId
                + ", \"scope\": "
                + scope
                + "}";
        }
    }

    public class ClanSummaryRequest_TwinBinarySerializer : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;
        public ClanSummaryRequest_TwinBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ClanSummaryRequest_Twin self = (ClanSummaryRequest_Twin)objSelf;
            // Frame start, needed to come back and write the header.
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);


            // Body is clanId then scope, four bytes each.
            stream.writeInt(self.clanId);
            stream.writeInt(self.scope);

            // Always 8 for this message: two 4-byte ints.
            int length = stream.writerIndex() - writerIndex - 7;
            // Save the end, write the header at the start, then restore the end.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 95, length);
            stream.resetWriterIndex();
        }


        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ClanSummaryRequest_Twin self = new ClanSummaryRequest_Twin();
            stream.markReaderIndex();

            try
            {


                // clanId must be read first to match the writer's order.
                self.clanId = stream.readInt();

                self.scope = stream.readInt();

                return self;
            }
            catch (Exception e)
            {
                // Read failures are logged with the partial message and yield null.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}
